/*
 * Turns one DataWindow into generated files. It parses the parameter into model metadata and
 * checks whether the model file exists. With the Ignore option an existing model is skipped;
 * otherwise the T4 model template is rendered and written, followed by any page templates and,
 * when a target directory is given, the DataWindow's .srd source.
 */
namespace PowerServer.NetBuild.DWExport;

public class DataWindowExporter : IDataWinowExporter
{
    private readonly IDWConvertOptions _options;
    private readonly IDWModelParser _modelParser;
    private readonly IDWCodeGenerator _codeGenerator;
    public DataWindowExporter(IDWConvertOptions options, IDWCodeGenerator codeGenerator)
    {
        _options = options;
        _codeGenerator = codeGenerator;
        _modelParser = new DataWindowModelParser(_options);
    }
    public async Task<ExportResult> ExportAsync(DWParameter parameter, CancellationToken cancellationToken)
    {
        var result = new ExportResult();
        var metadata = _modelParser.Parse(parameter);
        result.ModelFilePath = metadata.Path;
        // An existing model with Ignore returns at once with Complete set and nothing written.
        // With any other option the file is rewritten, but SaveModel is reported as Overwrite only
        // when that option is Overwrite.
        if (File.Exists(metadata.Path))
        {
            if (_options.SaveModel == SaveModel.Ignore)
            {
                result.Complete = true;
                result.SaveModel = SaveModel.Ignore;
                return result;
            }
            if (_options.SaveModel == SaveModel.Overwrite)
            {
                result.SaveModel = SaveModel.Overwrite;
            }
        }
        else
        {
            result.SaveModel = SaveModel.Create;
        }

        // The model template reads the metadata under the key "m".
        var dic = new Dictionary<string, object>() {{
            "m",
            metadata}};

        var modelContent = await _codeGenerator.CompileAsync(T4.DW_TO_MODEL_TEMPLATE, dic, cancellationToken);
        // An empty render writes nothing, and Complete is not set.
        if (!string.IsNullOrWhiteSpace(modelContent))
        {
            var dir = Path.GetDirectoryName(metadata.Path);
            if (!Directory.Exists(dir))
            {
                var dirObj = new TxDirectory(dir!);
                dirObj.Create();
            }
            var file = new TxFile(metadata.Path);
            file.WriteAllText(modelContent, _options.Encoding);

            if (metadata.Templates.Count > 0)
            {
                var paths = ExportTemplate(metadata, cancellationToken);
                result.TemplateFilePaths = paths;
            }
            if (!string.IsNullOrWhiteSpace(parameter.SrdTargetDirectory))
            {
                result.SrdFilePath = ExportSrd(parameter.Metadata, parameter.SrdTargetDirectory);
            }
            result.Complete = true;
        }
        return result;
    }

    /// <summary>
    /// Returns only the paths that were actually written.
    /// </summary>
    private List<string> ExportTemplate(DWT4Metadata metadata, CancellationToken cancellationToken)
    {
        var paths = new List<string>();
        foreach (var template in metadata.Templates)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // 模板文件不存在 或者 保存模型为覆盖模式，页面模板覆盖
            if (!File.Exists(template.Path) || _options.SaveModel != SaveModel.Ignore)
            {
                var templateFile = new TxFile(template.Path);
                templateFile.WriteAllText(template.Content, _options.Encoding);
                paths.Add(template.Path);
            }
        }
        return paths;
    }
    /// <summary>
    /// Builds targetDirectory/&lt;Target name&gt;/&lt;Package name&gt;/&lt;DwName&gt;.srd, dropping
    /// extensions and skipping empty parts. For example, Target "app.pbt", Package "lib.pbl" and
    /// DwName "d_x" give targetDirectory/app/lib/d_x.srd.
    /// </summary>
    private string ExportSrd(IDWMetadata dWMetadata, string targetDirectory)
    {
        var library = "";
        if (!string.IsNullOrWhiteSpace(dWMetadata.Target))
        {
            library = Path.GetFileNameWithoutExtension(dWMetadata.Target);
        }
        if (!string.IsNullOrWhiteSpace(dWMetadata.Package))
        {
            library = Path.Combine(library, Path.GetFileNameWithoutExtension(dWMetadata.Package));
        }
        library = Path.Combine(targetDirectory, library);
        if (!Directory.Exists(library))
        {
            var dir = new TxDirectory(library);
            dir.Create();
        }
        library = Path.Combine(library, dWMetadata.DwName! + ".srd");
        var content = dWMetadata.GetDataWindowContent();
        var file = new TxFile(library);
        file.WriteAllText(content, _options.Encoding);
        return library;
    }
}
