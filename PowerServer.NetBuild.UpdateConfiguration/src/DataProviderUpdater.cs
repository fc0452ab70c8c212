using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.UpdateConfiguration;

/// <summary>
/// Gives the server project a package reference to the data provider of every database type in
/// options.DBConfig; a reference below the provider's lowest major version is raised to the
/// current one.
/// </summary>
internal class DataProviderUpdater : ConfigurationUpdaterBase
{
    private readonly ILogger _logger;

    public DataProviderUpdater(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<DataProviderUpdater>();
    }

    public Task UpdateAsync(UpdateConfigurationOptions options, CancellationToken cancellationToken)
    {
        var dbConfig = ReadDBConfig(options.DBConfig);
        // Types are mapped to providers before Distinct, so many connections of one type, or
        // several "odbc..." types, give one entry. An unknown type throws here, before the project
        // file is loaded, so nothing is written.
        var providers = dbConfig.Environments.Values
            .SelectMany(x => x.Connections)
            .Select(x => GetProvider(x.Type))
            .Distinct()
            .ToList();

        var fileName = options.GetServerAPIsProjectFileName();
        var document = LoadProject(fileName);
        // This list is collected once, and references added in the loop are not added to it.
        var references = document.Descendants()
            .Where(x => PowerServerConstants.PACKAGEREFERENCE.Equals(x.Name.LocalName, StringComparison.OrdinalIgnoreCase))
            .ToList();

        foreach (var (name, version, lowestMainVersion) in providers)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // References are matched on Include, ignoring case. A PackageReference without Include
            // never matches.
            var reference = references.FirstOrDefault(x => name.Equals((string?)x.Attribute(PowerServerConstants.INCLUDE), StringComparison.OrdinalIgnoreCase));
            if (reference == null)
            {
                // A new reference joins the ItemGroup of the first existing PackageReference. The
                // list above is not refreshed, so a project with none gets a separate new
                // ItemGroup for each missing provider.
                var itemGroup = references.FirstOrDefault()?.Parent;
                if (itemGroup == null)
                {
                    // The root's namespace is reused so the new element matches the project's own,
                    // namespaced or not.
                    itemGroup = new XElement(document.Root!.Name.Namespace + PowerServerConstants.ITEMGROUP);
                    document.Root.Add(itemGroup);
                }

                itemGroup.Add(new XElement(document.Root!.Name.Namespace + PowerServerConstants.PACKAGEREFERENCE,
                    new XAttribute(PowerServerConstants.INCLUDE, name),
                    new XAttribute(PowerServerConstants.VERSION, version)));
            }
            else
            {
                // The major version is the leading digits, so "6.0.1" gives 6. "[6.0,)", an empty
                // value or a missing attribute give "", which fails TryParse, so the version is
                // replaced.
                var current = string.Concat(((string?)reference.Attribute(PowerServerConstants.VERSION) ?? "").TakeWhile(char.IsDigit));
                // A reference is only raised, never lowered. One at or above the lowest major
                // version is kept even when it is older than version.
                if (!int.TryParse(current, out var mainVersion) || mainVersion < lowestMainVersion)
                {
                    reference.SetAttributeValue(PowerServerConstants.VERSION, version);
                }
            }
        }

        // The project is saved even when nothing changed.
        SaveProject(document, fileName);
        _logger.LogDebug(Lang.UPDATECONFIGURATION_PROJECTFILE_UPDATED, fileName);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Package name, version and lowest major version of a connection type; every "odbc..." type
    /// uses the Odbc provider.
    /// </summary>
    private static (string Name, string Version, int LowestMainVersion) GetProvider(string type)
    {
        // The switch compares the lower-cased type, so a case constant must be lower case to ever
        // match.
        var key = type.ToLower();
        if (key.StartsWith("odbc"))
        {
            return (PowerServerConstants.ODBCPACKAGENAME, PowerServerConstants.ODBCPACKAGEVERSION, PowerServerConstants.ODBCLOWESTMAINVERSION);
        }

        return key switch
        {
            PowerServerConstants.ASE => (PowerServerConstants.ASEPACKAGENAME, PowerServerConstants.ASEPACKAGEVERSION, PowerServerConstants.ASELOWESTMAINVERSION),
            PowerServerConstants.DB2 => (PowerServerConstants.DB2PACKAGENAME, PowerServerConstants.DB2PACKAGEVERSION, 1),
            PowerServerConstants.MYSQL => (PowerServerConstants.MYSQLPACKAGENAME, PowerServerConstants.MYSQLPACKAGEVERSION, PowerServerConstants.MYSQLLOWESTMAINVERSION),
            PowerServerConstants.ORACLE => (PowerServerConstants.ORACLEPACKAGENAME, PowerServerConstants.ORACLEPACKAGEVERSION, PowerServerConstants.ORACLELOWESTMAINVERSION),
            PowerServerConstants.SQLITE => (PowerServerConstants.SQLITEPACKAGENAME, PowerServerConstants.SQLITEPACKAGEVERSION, PowerServerConstants.SQLITELOWESTMAINVERSION),
            PowerServerConstants.INFORMIX => (PowerServerConstants.INFORMIXPACKAGENAME, PowerServerConstants.INFORMIXPACKAGEVERSION, PowerServerConstants.INFORMIXLOWESTMAINVERSION),
            PowerServerConstants.SQLSERVER => (PowerServerConstants.SQLSERVERPACKAGENAME, PowerServerConstants.SQLSERVERPACKAGEVERSION, PowerServerConstants.SQLSERVERLOWESTMAINVERSION),
            PowerServerConstants.POSTGRESQL => (PowerServerConstants.POSTGRESQLPACKAGENAME, PowerServerConstants.POSTGRESQLPACKAGEVERSION, PowerServerConstants.POSTGRESQLLOWESTMAINVERSION),
            _ => throw new Exception("Invalid database type, type: " + type),
        };
    }
}
