/*
 * Writes a C# source file of SQL string fields for one parameter set, choosing among three modes.
 * A full export parses the metadata into a class model, renders it with the code generator and
 * overwrites the file. When the target file already exists, a fast export appends only fields not
 * yet declared, and an incremental export appends every parsed field. Both append modes strip the
 * file's last two closing-brace lines, rewrite the remaining lines, add the fields indented like
 * the last kept line, then write the braces back. Cancellation is checked after awaits and returns
 * false before the file is touched.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using PowerServer.NetBuild.Tools;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 导出sql语句
/// </summary>
public class ESqlExporter : IESqlExporter
{
    /// <summary>
    /// Suffix counter used by GetSavePath; ExportAsync resets it to 1 on every export.
    /// </summary>
    private int _num;

    private readonly ILogger _logger;
    private readonly IESqlCodeGenerator _generator;

    public ESqlExporter(IESqlCodeGenerator generator, ILogger logger)
    {
        _logger = logger;
        _generator = generator;
    }

    /// <summary>
    /// 导出
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public Task<bool> ExportAsync(ESqlParameter parameter, CancellationToken cancellationToken)
    {
        _num = 1;
        // For example, namespace "App" and file name "orders" give "App_orders.cs" in the target
        // directory.
        var filePath = Path.Combine(parameter.TargetDirectory, parameter.Namespace + "_" + parameter.FileName + ".cs");
        var msg = string.Format(Lang.DWSQL_EXPORT_SQL_GENERAT_INFO,  Path.GetFileNameWithoutExtension(filePath));
        _logger.LogInformation(msg);

        // Fast export is checked first, so it wins when both flags are set; if the file does not
        // exist, either flag falls through to a full export.
        if (parameter.IsFastExport && File.Exists(filePath))
        {
            return FastExportAsync(parameter, filePath, cancellationToken);
        }

        if (parameter.IsIncrementExport && File.Exists(filePath))
        {
            return IncrementExportAsync(parameter, filePath, cancellationToken);
        }

        return ExportAsync(parameter, filePath, cancellationToken);
    }

    private async Task<bool> ExportAsync(ESqlParameter parameter, string filePath, CancellationToken cancellationToken)
    {
        var parser = new ESqlModelParser();
        var metadata = await parser.ParseAsync(parameter, cancellationToken);
        var template = T4.DWSQL_MODEL_TEMPLATE;
        // The template reads the parsed model under the key "m".
        var dic = new Dictionary<string, object>() { ["m"] = metadata };
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        var content = await _generator.CompileAsync(template, dic, cancellationToken);
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        SaveFile(content, filePath);
        return true;
    }

    private async Task<bool> FastExportAsync(ESqlParameter parameter, string filePath,
        CancellationToken cancellationToken)
    {
        var parser = new ESqlModelParser();
        var fieldList = await parser.ParseFieldsAsync(parameter, cancellationToken);
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        FastSaveFile(fieldList, filePath);
        return true;
    }

    private async Task<bool> IncrementExportAsync(ESqlParameter parameter, string filePath,
        CancellationToken cancellationToken)
    {
        var parser = new ESqlModelParser();
        var fieldList = await parser.ParseFieldsAsync(parameter, cancellationToken);
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        // Each field is written through its ToString, the same text FastSaveFile appends.
        var contentList = fieldList.Select(x => x.ToString())!;

        IncrementSaveFile(contentList, filePath);
        return true;
    }

    private void SaveFile(string content, string path)
    {
        var directory = Path.GetDirectoryName(path);
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        File.WriteAllText(path, content,Encoding.UTF8);
    }
    
    private void IncrementSaveFile(IEnumerable<string> contents, string path)
    {
        var dataList = ReadFileData(path);
        // The indentation of the last kept line is reused for every appended field.
        var spaceStr = GetOldSpaceString(dataList[dataList.Count - 1]);
        // The file is deleted first, so the appending StreamWriter starts from an empty file
        // rather than adding to the old content.
        File.Delete(path);
        using StreamWriter sw = new StreamWriter(path, true);
        foreach (var data in dataList)
        {
            sw.WriteLine(data);
        }

        foreach (var content in contents)
        {
            sw.WriteLine(spaceStr + content);
        }

        // Writes back the two closing braces that ReadFileData removed, at fixed indentation.
        sw.WriteLine("    }");
        sw.WriteLine("}");
        sw.Flush();
    }

    /// <summary>
    /// 快速保存文件中被更改的内容
    /// </summary>
    /// <param name="fieldList"></param>
    /// <param name="path"></param>
    private void FastSaveFile(IReadOnlyList<ESqlT4Field> fieldList, string path)
    {
        var dataList = ReadFileData(path);

        var spaceStr = GetOldSpaceString(dataList[dataList.Count - 1]);
        File.Delete(path);
        using StreamWriter sw = new StreamWriter(path, true);

        foreach (var data in dataList)
        {
            sw.WriteLine(data);
        }

        // Example: with "public static string H1 = ..." already in the file, a string field H1 is
        // skipped and H2 is appended.
        foreach (var field in fieldList)
        {
            // A field is present when a line of the file declares it: its type, its name and "=".
            if (!dataList.Any(m => Regex.IsMatch(m, $@"\b{Regex.Escape(field.TypeName)}\s+{Regex.Escape(field.Name)}\s*=")))
            {
                sw.WriteLine($"{spaceStr}{field}");
            }
        }

        sw.WriteLine("    }");
        sw.WriteLine("}");
        sw.Flush();
    }


    /// <summary>
    /// 读取数据
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private List<string> ReadFileData(string path)
    {
        var dataList = File.ReadAllLines(path).ToList();
        var count = 0;
        // Scans from the end and drops the first two lines whose trimmed text is exactly "}";
        // lines after them, such as trailing blank lines, are kept and rewritten before the new
        // fields.
        for (var i = dataList.Count - 1; i >= 0; i--)
        {
            if (count == 2)
            {
                break;
            }

            if (dataList[i].Trim().Equals("}"))
            {
                dataList.RemoveAt(i);
                count++;
            }
        }

        return dataList;
    }


    private string GetOldSpaceString(string data)
    {
        var str = "";
        var chars = data.ToCharArray();
        // A line of exactly two tabs is returned whole as the indent. Otherwise only leading
        // spaces count, so "        public ..." gives eight spaces and a tab-indented line gives
        // an empty string.
        if (chars.Length == 2 && chars[0] == '\t' && chars[1] == '\t')
        {
            return data;
        }

        foreach (var c in data.ToCharArray())
        {
            if (c != ' ')
            {
                break;
            }

            str += " ";
        }

        return str;
    }

    /// <summary>
    /// When not overwriting and the path exists, inserts _N before the extension, raising _num and
    /// recursing until a free name is found. For example, with a.cs and a_1.cs present the result
    /// is a_2.cs. A path with no base file name is returned unchanged.
    /// </summary>
    private string GetSavePath(bool isOverwirte, string path)
    {
        var sPath = path;
        if (!isOverwirte)
        {
            if (File.Exists(path))
            {
                var newFileName = Path.GetFileNameWithoutExtension(path);
                var extension = Path.GetExtension(path);
                var directory = Path.GetDirectoryName(path);

                if (!string.IsNullOrEmpty(newFileName))
                {
                    newFileName = $"{newFileName}{'_'}{_num}";
                    if (!string.IsNullOrEmpty(extension))
                    {
                        newFileName += extension;
                    }

                    var saveFilePath = Path.Combine(directory, newFileName);
                    if (File.Exists(saveFilePath))
                    {
                        _num++;
                        sPath = GetSavePath(isOverwirte, path);
                    }
                    else
                    {
                        sPath = saveFilePath;
                    }
                }
            }
        }

        return sPath;
    }
}
