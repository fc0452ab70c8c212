/*
 * Settable options handed to the DataWindow parser: a set of boolean switches, the workspace and
 * target path, a cache manager and the database schema providers it may consult.
 */
using System.Collections.Generic;
using PowerBuilder.CodeAnalysis;

namespace PowerServer.NetBuild.DWExport;

public class DWParserOptions
{
    public bool ExpressionAnalysis { get; set; }
    public PbWorkspace Workspace { get; set; }
    public string PbtPath { get; set; }

    public bool ParseDwChild { get; set; }

    public bool ParseDwInitialData { get; set; }
    public bool ParseDwTemplate { get; set; }
    public bool parseDwColumnDefaultValue { get; set; }
    public bool ParseDwColumnLength { get; set; }
    public bool ParseDwReportColumn { get; set; }
    public bool ParseDwComputeColumn { get; set; }

    public bool IsPblFolder { get; set; }

    public IDWParserCacheManager CacheManager { get; set; }

    public IEnumerable<IDbSchemaProvider> SchemaProviders { get; set; }
}
