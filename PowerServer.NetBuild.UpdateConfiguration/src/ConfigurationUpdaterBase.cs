using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Linq;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// What the updaters share: the folders of the server solution, the database configuration they
/// are given, and reading and writing its json and project files.
/// </summary>
internal abstract class ConfigurationUpdaterBase
{
    protected const string DIR_PROPERTY = "Properties";
    protected const string DIR_AUTHENTICATION = "Authentication";
    protected const string DIR_APPCONFIG = "AppConfig";

    protected static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new JsonStringEnumConverter() },
    };

    /// <summary>
    /// Creates the folder of the file if it is missing.
    /// </summary>
    protected static void EnsureDirectory(string filePath)
    {
        var directory = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }

    /// <summary>
    /// Sets a colon-separated key ("PowerServer:LicenseCode") of a json text. An existing key is
    /// rewritten in place; a missing one is added and the text written out again.
    /// </summary>
    protected static string SetJsonValue(string json, string key, string value)
    {
        if (JsonUtils.HasNode(json, key))
        {
            return JsonUtils.UpdateValue(json, key, value);
        }

        var root = JsonNode.Parse(json)!.AsObject();
        var keys = key.Split(':', StringSplitOptions.RemoveEmptyEntries);
        var node = root;
        foreach (var name in keys[..^1])
        {
            if (node[name] is not JsonObject child)
            {
                child = new JsonObject();
                node[name] = child;
            }

            node = child;
        }

        node[keys[^1]] = value;
        return root.ToJsonString(JsonOptions);
    }

    /// <summary>
    /// The project files of the solution: ServerAPIs, AppModels and UserExtensions, those found.
    /// </summary>
    protected static IEnumerable<string> GetProjectFiles(UpdateConfigurationOptions options)
    {
        var directories = new[]
        {
            options.GetServerAPIsProjectDirectory(),
            options.GetAppModelsProjectDirectory(),
            options.GetUserExtensionsProjectDirectory(),
        };

        return directories.Where(Directory.Exists)
            .SelectMany(x => Directory.GetFiles(x, "*.csproj"));
    }

    protected static XDocument LoadProject(string fileName)
    {
        if (!File.Exists(fileName))
        {
            throw new FileNotFoundException(string.Format(Lang.UPDATECONFIGURATION_PROJECTFILE_NOTFOUND, fileName));
        }

        return XDocument.Load(fileName, LoadOptions.PreserveWhitespace);
    }

    protected static void SaveProject(XDocument document, string fileName)
    {
        var settings = new XmlWriterSettings { OmitXmlDeclaration = document.Declaration == null, Encoding = new System.Text.UTF8Encoding(false) };
        using var writer = XmlWriter.Create(fileName, settings);
        document.Save(writer);
    }

    /// <summary>
    /// Reads the database configuration given on the command line: a json text of the form
    /// {"ActiveEnvironment": "...", "Environments": {"name": {"Connections": [{"Type", "CacheName",
    /// "ConnectionString"}], "Transactions": [{"TransactionName", "CacheName"}]}}}.
    /// </summary>
    protected static DBConfigModel ReadDBConfig(string dbConfig)
    {
        return JsonSerializer.Deserialize<DBConfigModel>(dbConfig, new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
               ?? new DBConfigModel();
    }
}
