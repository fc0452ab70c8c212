/*
 * Keeps two caches between runs so that unchanged DataWindows can be recognised. The first is a
 * JSON map from each entry's text to an MD5 of that text plus its DataWindow content. The second
 * is a line-per-entry list of names from earlier runs. Both are loaded once in the constructor.
 * AddCache marks the map as changed, and Save rewrites the map file only after a change and
 * appends new names to the list file. Exists combines both caches with a check that the model file
 * is on disk.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace PowerServer.NetBuild.DWExport;

internal class DWParserCacheManager : IDWParserCacheManager
{
    private readonly CacheConfig _config;
    /// <summary>
    /// Maps metadata.ToString() to the hash that Exists computes.
    /// </summary>
    private ConcurrentDictionary<string, string> _cachDic;
    /// <summary>
    /// Each list line serves as both key and value, so this works as a case-insensitive set.
    /// </summary>
    private ConcurrentDictionary<string, string> _completeDWDic;
    /// <summary>
    /// Set only by AddCache and never reset, so every Save after a change rewrites the whole map.
    /// </summary>
    private bool _isChanged;

    public DWParserCacheManager(CacheConfig config)
    {
        _config = config;
        LoadCache();
    }

    private void LoadCache()
    {
        _cachDic = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        _completeDWDic = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // A map file that cannot be read or parsed is ignored, leaving the map empty, so every
        // entry then counts as changed.
        if (File.Exists(_config.CacheFile))
        {
            try
            {
                var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_config.CacheFile));
                if (dic != null)
                {
                    _cachDic = new ConcurrentDictionary<string, string>(dic, StringComparer.OrdinalIgnoreCase);
                }
            }
            catch (Exception)
            {
            }
        }

        // Unlike the map file, a failure to read this file is not caught and propagates to whoever
        // constructs the manager.
        if (File.Exists(_config.DwListCacheFile))
        {
            var files = File.ReadAllLines(_config.DwListCacheFile);
            _completeDWDic = new ConcurrentDictionary<string, string>(files.Select(x => new KeyValuePair<string, string>(x, x)), StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Produces the lowercase hex MD5 of the UTF-8 text; for example, bytes 0x0A and 0xFF become
    /// "0aff".
    /// </summary>
    private string MD5Encrypt(string stringValue)
    {
        var md5 = new MD5CryptoServiceProvider();
        var result = md5.ComputeHash(Encoding.UTF8.GetBytes(stringValue));
        var strResult = new StringBuilder();
        for (var i = 0; i < result.Length; i++)
        {
            strResult.Append(result[i].ToString("x2"));
        }

        return strResult.ToString();
    }

    /// <summary>
    /// Returns true only when the stored hash matches the current one, Republish is off, the entry
    /// is in the list and its model file exists. Every other case returns false. The key is always
    /// set, so the caller can store it.
    /// </summary>
    public bool Exists(IDWMetadata metadata, out string key)
    {
        // The hash covers both the entry's text and its DataWindow content, so a change in either
        // produces a new key.
        var str = $"{metadata}{metadata.GetDataWindowContent()}";
        key = MD5Encrypt(str);

        if (_cachDic.TryGetValue(metadata.ToString(), out var k))
        {
            // DW缓存内容存在于缓存文件中
            if (k.Equals(key))
            {
                // 文件数据未发生别的，并且配置为重复生成，则返回false
                if (_config.Republish && ModelFileExists(metadata))
                {
                    return false;
                }

                // 导出DW不存在于导出成功的文件中
                if (!_completeDWDic.ContainsKey(metadata.ToString()))
                {
                    return false;
                }

                return ModelFileExists(metadata);
            }
        }

        // A new or changed definition is always exported.
        return false;
    }

    /// <summary>
    /// Builds the model path from the target directory, then the optional pbt and pbl sub-folders
    /// (file names without extension), then the class name. For example, "app.pbt", "lib1.pbl" and
    /// class "d_emp" with both folders enabled give Models/app/lib1/d_emp.cs.
    /// </summary>
    private bool ModelFileExists(IDWMetadata metadata)
    {
        var className = NameUtils.ReplaceIllegalClassName(metadata.Name);

        //实体类所在的文件夹
        var packageDirectory = _config.ModelTargetDirectory;
        if (_config.CreatePbtFolder && !string.IsNullOrWhiteSpace(metadata.Target))
        {
            packageDirectory = Path.Combine(packageDirectory, Path.GetFileNameWithoutExtension(metadata.Target) ?? "");
        }

        if (_config.CreatePblFolder && !string.IsNullOrWhiteSpace(metadata.Package))
        {
            var pbl = Path.GetFileNameWithoutExtension(metadata.Package) ?? "";
            packageDirectory = Path.Combine(packageDirectory, pbl);
        }

        // Under Create, the file path comes from NameUtils.GetUniqueFileName instead of the fixed
        // class file name.
        if (_config.ModelSaveModel == SaveModel.Create)
        {
            packageDirectory = NameUtils.GetUniqueFileName(packageDirectory, className, "cs");
        }
        else
        {
            packageDirectory = Path.Combine(packageDirectory, className + ".cs");
        }

        return File.Exists(packageDirectory);
    }

    /// <summary>
    /// Returns true and marks the map as changed when the key was missing or different. An
    /// identical key returns false and leaves _isChanged as it was.
    /// </summary>
    public bool AddCache(string path, string key)
    {
        if (!_cachDic.ContainsKey(path) || !_cachDic[path].Equals(key))
        {
            _isChanged = true;
            _cachDic.AddOrUpdate(path, key, (k, v) => key);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the map before the list; an exception from either reaches the caller unchanged.
    /// </summary>
    public bool Save(IEnumerable<string> exportDWList)
    {
        try
        {
            SaveDWCache();
            SaveExportComplete(exportDWList);
            return true;
        }
        catch (Exception)
        {
            throw;
        }
    }

    private void SaveDWCache()
    {
        if (_isChanged)
        {
            var dir = Path.GetDirectoryName(_config.CacheFile);
            // The old file is deleted and the whole map, including entries loaded at start, is
            // written again from memory.
            if (File.Exists(_config.CacheFile))
            {
                File.Delete(_config.CacheFile);
            }

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            var content = JsonConvert.SerializeObject(_cachDic);
            File.WriteAllText(_config.CacheFile, content);
        }
    }

    private void SaveExportComplete(IEnumerable<string> dwList)
    {
        var dir = Path.GetDirectoryName(_config.DwListCacheFile);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        // Only names not loaded from the list file at start are appended; _completeDWDic itself is
        // not updated.
        var arr = dwList.Where(x => !_completeDWDic.ContainsKey(x));
        if (arr.Any())
        {
            // The writer opens in append mode, so earlier lines stay and a missing file is
            // created.
            using var sw = new StreamWriter(_config.DwListCacheFile, true);
            {
                foreach (var value in arr)
                {
                    sw.WriteLine(value);
                }

                sw.Flush();
            }
        }
    }

    /// <summary>
    /// Deletes whichever of the two cache files exist. The executor calls this before constructing
    /// a manager when Republish is set.
    /// </summary>
    internal static void Clear(CacheConfig config)
    {
        if (File.Exists(config.CacheFile))
        {
            File.Delete(config.CacheFile);
        }

        if (File.Exists(config.DwListCacheFile))
        {
            File.Delete(config.DwListCacheFile);
        }
    }
}

/// <summary>
/// Read-only settings for the cache manager: the two file paths, the Republish flag, and the folder
/// and SaveModel options that ModelFileExists uses to find model files.
/// </summary>
internal class CacheConfig
{
    public CacheConfig(string cacheFile,
        string dwListCacheFile,
        bool republish,
        string modelTargetDir,
        bool createPbtFolder,
        bool createPblFolder,
        SaveModel modelSaveModel)
    {
        Republish = republish;
        CacheFile = cacheFile;
        DwListCacheFile = dwListCacheFile;
        ModelTargetDirectory = modelTargetDir;
        CreatePblFolder = createPblFolder;
        CreatePbtFolder = createPbtFolder;
        ModelSaveModel = modelSaveModel;
    }

    public bool Republish { get; }
    public string CacheFile { get; }
    public string DwListCacheFile { get; }
    public string ModelTargetDirectory { get; }
    public bool CreatePbtFolder { get; }
    public bool CreatePblFolder { get; }
    public SaveModel ModelSaveModel { get; }
}
