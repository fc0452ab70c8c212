using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// Parses the DataWindows of a library or of one source file (DataWindowParser).
/// </summary>
public interface IDataWindowParser
{
    Task<IEnumerable<IDWMetadata>> ParsePblAsync(string pblPath, IProgress<IDWMetadata>? progress, CancellationToken cancellationToken);

    Task<IEnumerable<IDWMetadata>?> ParseSrdAsync(string srdPath, IProgress<IDWMetadata>? progress, CancellationToken cancellationToken);
}

/// <summary>
/// Gives a DataWindow's columns their database types (DataWindowDbParser).
/// </summary>
public interface IDataWindowDbParser
{
    Task<IDWMetadata> ParseAsync(IDWMetadata dwMetadata, CancellationToken cancellationToken);
}

/// <summary>
/// Rewrites the compute expressions of a DataWindow (DataWindowExpressionParser).
/// </summary>
internal interface IDataWindowExpressionParser
{
    Task ParseAsync(IDWMetadata dataWindow, IDwMeta dwMeta, CancellationToken cancellationToken);
}

/// <summary>
/// Turns a DataWindow into the metadata of its model class (DWModelParser).
/// </summary>
public interface IDWModelParser
{
    DWT4Metadata Parse(DWParameter parameter);
}

/// <summary>
/// Runs a model template (DWCodeGenerator).
/// </summary>
public interface IDWCodeGenerator
{
    Task<string> CompileAsync(string content, IDictionary<string, object> metadata, CancellationToken cancellationToken);
}

/// <summary>
/// Writes the model file of one DataWindow (DataWindowExporter).
/// </summary>
public interface IDataWinowExporter
{
    Task<ExportResult> ExportAsync(DWParameter parameter, CancellationToken cancellationToken);
}

/// <summary>
/// Remembers which DataWindows were exported and with what content, so an unchanged one is skipped
/// (DWParserCacheManager).
/// </summary>
public interface IDWParserCacheManager
{
    bool Exists(IDWMetadata metadata, out string key);

    bool AddCache(string path, string key);

    bool Save(IEnumerable<string> exportDWList);
}

/// <summary>
/// Finds the tools' database connector of a database type (DbConnectorFactory).
/// </summary>
internal interface IDbConnectorFactory
{
    IDbConnectorProvider GetDatabaseProvider(string dbType);
}

/// <summary>
/// A database of the export: its connector's schema, its connection and the scope of sources it
/// serves (DWDbSchemaProvider).
/// </summary>
public interface IDbSchemaProvider
{
    string DbType { get; }

    UseScope? Scope { get; }

    string? GetConnectionString();

    object? GetConnectionOtheParameter(string parameterName);

    Task<IReadOnlyList<DBColumnSchema>> GetDefaultValueColumnsAsync(CancellationToken cancellationToken);
}

/// <summary>
/// RalmeLia.Data's data context and type mapping of a database type (DbProvider).
/// </summary>
internal interface IDbProvider
{
    DataContext DataContext { get; }

    TypeInfo GetTypeInfo(string dbTypeName);
}

/// <summary>
/// Maps the columns of a DataWindow to the items of its select (SelectColumnMapper).
/// </summary>
internal interface ISelectColumnMapper
{
    bool CanMappingDwColumn(IDwMeta dwMeta);

    bool MappingDwColumn(IDwMeta dwMeta);
}
