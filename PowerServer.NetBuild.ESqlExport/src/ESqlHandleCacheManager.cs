/*
 * Keeps the set of SQL handles recorded in a cache file, one per line, so callers can ask whether
 * a handle was seen and append new ones. The constructor loads the file into a case-insensitive
 * set. Save appends unseen handles to the file and then clears the set, so afterwards Exists
 * returns false for every handle in the same instance.
 */
namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// sql句柄缓存管理类
/// </summary>
internal class ESqlHandleCacheManager
{
    private readonly string _cacheFile;

    private IDictionary<string,string> _cachDic;
    public ESqlHandleCacheManager(string cacheFile)
    {
        _cacheFile = cacheFile;
        LoadCache();
    }

    private void LoadCache()
    {
        _cachDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (File.Exists(_cacheFile))
        {
            var handles = File.ReadAllLines(_cacheFile);
            // Lines differing only in case are collapsed first, because ToDictionary would throw
            // on keys the comparer treats as equal.
            _cachDic = handles.Distinct(StringComparer.OrdinalIgnoreCase).ToDictionary(k => k, v => v, StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// 判断缓存文件是否存在
    /// </summary>
    public bool CacheFileExists => File.Exists(_cacheFile);

    public bool Exists(string handle)
    {
        return _cachDic.ContainsKey(handle);
    }

    public bool Save(IEnumerable<string> handles)
    {
        try
        {
            if (handles !=null)
            {
                var directory = Path.GetDirectoryName(_cacheFile);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // The query is lazy and checks only the loaded set, so a handle repeated in the
                // input is written once per occurrence. A null input writes nothing and still
                // returns true.
                var items = handles.Where(x => !_cachDic.ContainsKey(x));
                if (items.Any())
                {
                    using StreamWriter sw = new StreamWriter(_cacheFile, true);
                    foreach (var item in items)
                    {
                        sw.WriteLine(item);
                    }

                    sw.Flush();
                }
            }

            return true;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            _cachDic.Clear();
        }
    }
}
