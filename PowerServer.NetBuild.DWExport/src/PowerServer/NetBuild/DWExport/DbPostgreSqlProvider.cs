/*
 * PostgreSQL provider whose type lookup reports single-bit types as bool before falling back to
 * the mapper-based lookup in DbProvider.
 */
using System;
using RalmeLia.Data.PostgreSql;

namespace PowerServer.NetBuild.DWExport;

class DbPostgreSqlProvider : DbProvider
{
    public DbPostgreSqlProvider(string connectionString)
    {
        var contextOptions = new PostgreSqlDataContextOptions(connectionString);
        TypeMapper = new PostgreSqlTypeMapper(contextOptions);
        Helper = new PostgreSqlSqlGenerationHelper();
        DataContext = new PostgreSqlDataContext(contextOptions);
    }

    public override TypeInfo GetTypeInfo(string dbTypeName)
    {
        // Plain "bit" maps to bool in any letter case.
        if (dbTypeName.Equals("bit", StringComparison.OrdinalIgnoreCase))
        {
            return new TypeInfo(typeof(bool), "bit")
            {
                IsAssignTypeName = true
            };
        }
        // Only the lowercase prefix matches here, unlike the case-insensitive check above. For
        // "bit(1)" the replaces leave "1", which gives bool named "bit". "bit(8)" or an unparsable
        // length falls through to the base lookup.
        if (dbTypeName.StartsWith("bit("))
        {
            var length = dbTypeName.Replace("bit(", "").Replace(")", "");
            if (int.TryParse(length, out var len))
            {
                if (len == 1)
                {
                    return new TypeInfo(typeof(bool), "bit")
                    {
                        IsAssignTypeName = true
                    };
                }
            }
        }
        else if (dbTypeName.StartsWith("bit varying("))
        {
            // The same rule applies to "bit varying(1)", which is reported under the name "bit
            // varying". Other lengths go to the base lookup.
            var length = dbTypeName.Replace("bit varying(", "").Replace(")", "");
            if (int.TryParse(length, out var len))
            {
                if (len == 1)
                {
                    return new TypeInfo(typeof(bool), "bit varying")
                    {
                        IsAssignTypeName = true
                    };
                }
            }
        }

        return base.GetTypeInfo(dbTypeName);
    }
}
