/*
 * Oracle provider whose type mapper is built without the options object, and whose type lookup
 * maps BinaryDouble to double, keeping that database name.
 */
using System;
using RalmeLia.Data.Oracle;

namespace PowerServer.NetBuild.DWExport;

class DbOracleProvider : DbProvider
{
    public DbOracleProvider(string connectionString)
    {
        var contextOptions = new OracleDataContextOptions(connectionString);
        TypeMapper = new OracleTypeMapper();
        Helper = new OracleSqlGenerationHelper();
        DataContext = new OracleDataContext(contextOptions);
    }

    public override TypeInfo GetTypeInfo(string dbTypeName)
    {
        // The name is matched case-insensitively, and every other name goes to the mapper-based
        // lookup in DbProvider.
        if (dbTypeName.Equals("BinaryDouble", StringComparison.OrdinalIgnoreCase))
        {
            return new TypeInfo(typeof(double), "BinaryDouble")
            {
                IsAssignTypeName = true
            };
        }

        return base.GetTypeInfo(dbTypeName);
    }
}
