using System.Data;
using System.Data.Common;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// Reads a database's schema through the ADO.NET metadata collections of the driver (GetSchema). The
/// column names of the collections differ between drivers, so rows are read by the first name that
/// the collection holds (names match ignoring case). A provider whose driver restricts or names
/// differently overrides GetRestrictions or the Get...Async methods.
/// </summary>
public abstract class DbSchemaProvider : IDbSchemaProvider
{
    protected readonly IDbConnection _connection;

    protected DbSchemaProvider(IDbConnection connection)
    {
        _connection = connection;
    }

    public abstract string DefaultSchemaName { get; }

    /// <summary>
    /// The restriction values of a metadata collection for the given database, schema and object name.
    /// </summary>
    protected virtual string?[] GetRestrictions(string collectionName, string? database, string? schema, string? name)
    {
        // The default order is database, schema, name; a driver whose collection takes
        // restrictions in another order or number overrides this.
        return [database, schema, name];
    }

    /// <summary>
    /// Maps a database type name to a .NET type; null where the provider knows no mapping.
    /// </summary>
    protected virtual Type? ConvertNetType(string dbType) => null;

    /// <summary>
    /// Reads one metadata collection. Opens the connection only when it is closed and closes it again.
    /// </summary>
    protected DataTable GetSchema(string collectionName, string?[]? restrictions)
    {
        var opened = false;
        // Only a closed connection is opened here, so a connection the caller opened stays open
        // afterwards.
        if (_connection.State == ConnectionState.Closed)
        {
            _connection.Open();
            opened = true;
        }
        try
        {
            // GetSchema is not part of IDbConnection, so the connection must be a DbConnection or
            // this cast throws.
            var connection = (DbConnection)_connection;
            // A null array calls the overload without restrictions.
            return restrictions == null ? connection.GetSchema(collectionName) : connection.GetSchema(collectionName, restrictions);
        }
        finally
        {
            if (opened)
            {
                _connection.Close();
            }
        }
    }

    /// <summary>
    /// The value of the first of the named columns that the row holds; null when none holds a value.
    /// </summary>
    protected static string? ReadString(DataRow row, params string[] names)
    {
        foreach (var name in names)
        {
            // The first name the table holds decides, even when its value is DBNull; later names
            // are not tried then.
            if (row.Table.Columns.Contains(name))
            {
                return row[name] == DBNull.Value ? null : row[name]?.ToString();
            }
        }
        return null;
    }

    private static long ReadNumber(DataRow row, params string[] names)
    {
        // Missing, null or non-integer text reads as 0, e.g. "12.0" gives 0 because long.TryParse
        // accepts no decimal point here.
        return long.TryParse(ReadString(row, names), out var value) ? value : 0;
    }

    /// <summary>
    /// The databases of the server where the driver lists them (collection "Databases"), else the
    /// database of the connection.
    /// </summary>
    public virtual Task<IReadOnlyList<IDatabaseSchema>> GetDatabasesAsync(CancellationToken cancellationToken)
    {
        // Everything runs synchronously and a completed task is returned; the token is checked
        // only between rows.
        var result = new List<IDatabaseSchema>();
        // The driver's list of supported collections is read first, because asking GetSchema for
        // an unsupported collection throws.
        var collections = GetSchema(DbMetaDataCollectionNames.MetaDataCollections, null);
        if (collections.Select($"{DbMetaDataColumnNames.CollectionName} = 'Databases'").Length > 0)
        {
            foreach (DataRow row in GetSchema("Databases", null).Rows)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // A missing or unparsable date gives default(DateTime).
                var created = DateTime.TryParse(ReadString(row, "create_date", "CREATED"), out var date) ? date : default;
                // Id is 0 when the row has no dbid.
                result.Add(new DatabaseSchema((int)ReadNumber(row, "dbid"), ReadString(row, "database_name", "SCHEMA_NAME", "name"), created));
            }
        }
        else
        {
            var opened = false;
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
                opened = true;
            }
            try
            {
                // The connection gives only a name, so the id is 0 and the creation time is
                // default.
                result.Add(new DatabaseSchema(0, _connection.Database, default));
            }
            finally
            {
                if (opened)
                {
                    _connection.Close();
                }
            }
        }
        return Task.FromResult<IReadOnlyList<IDatabaseSchema>>(result);
    }

    public virtual async Task<IReadOnlyList<IDatabaseSchema>> GetDatabasesWithAllDataAsync(CancellationToken cancellationToken)
    {
        var result = new List<IDatabaseSchema>();
        // Databases are read one after another, each listing them again through GetDatabaseAsync.
        foreach (var database in await GetDatabasesAsync(cancellationToken))
        {
            result.Add(await GetDatabaseWithAllDataAsync(database.Name, cancellationToken));
        }
        return result;
    }

    /// <summary>
    /// Null when the server lists no database of that name (compared ignoring case).
    /// </summary>
    public virtual async Task<IDatabaseSchema> GetDatabaseAsync(string databaseName, CancellationToken cancellationToken)
    {
        var databases = await GetDatabasesAsync(cancellationToken);
        // When names differ only in case, the first listed one is returned.
        return databases.FirstOrDefault(x => string.Equals(x.Name, databaseName, StringComparison.OrdinalIgnoreCase));
    }

    public virtual async Task<IDatabaseSchema> GetDatabaseWithAllDataAsync(string databaseName, CancellationToken cancellationToken)
    {
        var database = await GetDatabaseAsync(databaseName, cancellationToken);
        if (database == null)
        {
            return null;
        }
        // A new object is built because the one from GetDatabaseAsync has empty lists; triggers
        // come from GetTriggersAsync since they carry no columns or parameters.
        return new DatabaseSchema(database.Id, database.Name, database.CreateTime)
        {
            Tables = await GetTablesWithAllDataAsync(databaseName, cancellationToken),
            Views = await GetViewsWithAllDataAsync(databaseName, cancellationToken),
            Procedures = await GetProceduresWithAllDataAsync(databaseName, cancellationToken),
            Functions = await GetFunctionsWithAllDataAsync(databaseName, cancellationToken),
            Triggers = await GetTriggersAsync(databaseName, cancellationToken)
        };
    }

    /// <summary>
    /// The tables of the collection "Tables"; rows whose type names a view are left out.
    /// </summary>
    public virtual Task<IReadOnlyList<ITableSchema>> GetTablesAsync(string database, CancellationToken cancellationToken)
    {
        var result = new List<ITableSchema>();
        foreach (DataRow row in GetSchema("Tables", GetRestrictions("Tables", database, null, null)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Some drivers list views in Tables, so any type containing VIEW is skipped; a row
            // without a type is kept.
            if (ReadString(row, "TABLE_TYPE", "TYPE")?.Contains("VIEW", StringComparison.OrdinalIgnoreCase) == true)
            {
                continue;
            }
            // The catalog falls back to the requested database when the driver gives none.
            result.Add(new DbObjectSchema(ReadString(row, "TABLE_CATALOG") ?? database, ReadString(row, "TABLE_SCHEMA", "OWNER"), ReadString(row, "TABLE_NAME")));
        }
        return Task.FromResult<IReadOnlyList<ITableSchema>>(result);
    }

    public virtual async Task<IReadOnlyList<ITableSchema>> GetTablesWithAllDataAsync(string database, CancellationToken cancellationToken)
    {
        var result = new List<ITableSchema>();
        foreach (var table in await GetTablesAsync(database, cancellationToken))
        {
            // Each table is copied into a new object, so an override of GetTablesAsync may return
            // any ITableSchema.
            result.Add(new DbObjectSchema(table.Catalog, table.Schema, table.Name)
            {
                Columns = await GetColumnsAsync(database, table.Name, table.Schema, cancellationToken)
            });
        }
        return result;
    }

    public virtual Task<IReadOnlyList<IViewSchema>> GetViewsAsync(string database, CancellationToken cancellationToken)
    {
        var result = new List<IViewSchema>();
        foreach (DataRow row in GetSchema("Views", GetRestrictions("Views", database, null, null)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            result.Add(new DbObjectSchema(ReadString(row, "TABLE_CATALOG") ?? database, ReadString(row, "TABLE_SCHEMA", "OWNER"), ReadString(row, "TABLE_NAME", "VIEW_NAME")));
        }
        return Task.FromResult<IReadOnlyList<IViewSchema>>(result);
    }

    public virtual async Task<IReadOnlyList<IViewSchema>> GetViewsWithAllDataAsync(string database, CancellationToken cancellationToken)
    {
        var result = new List<IViewSchema>();
        foreach (var view in await GetViewsAsync(database, cancellationToken))
        {
            result.Add(new DbObjectSchema(view.Catalog, view.Schema, view.Name)
            {
                Columns = await GetColumnsAsync(database, view.Name, view.Schema, cancellationToken)
            });
        }
        return result;
    }

    /// <summary>
    /// The routines of the collection "Procedures" whose ROUTINE_TYPE is the given one.
    /// </summary>
    private List<DbObjectSchema> GetRoutines(string database, string routineType, CancellationToken cancellationToken)
    {
        var result = new List<DbObjectSchema>();
        // Procedures and functions come from the same collection and are told apart by
        // ROUTINE_TYPE.
        foreach (DataRow row in GetSchema("Procedures", GetRestrictions("Procedures", database, null, null)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A row without ROUTINE_TYPE matches every type, so it is listed among both procedures
            // and functions.
            if (string.Equals(ReadString(row, "ROUTINE_TYPE") ?? routineType, routineType, StringComparison.OrdinalIgnoreCase))
            {
                result.Add(new DbObjectSchema(ReadString(row, "ROUTINE_CATALOG", "SPECIFIC_CATALOG") ?? database, ReadString(row, "ROUTINE_SCHEMA", "SPECIFIC_SCHEMA", "OWNER"), ReadString(row, "ROUTINE_NAME", "SPECIFIC_NAME", "OBJECT_NAME")));
            }
        }
        return result;
    }

    /// <summary>
    /// GetRoutines with the parameters of each routine.
    /// </summary>
    private async Task<List<DbObjectSchema>> GetRoutinesWithParametersAsync(string database, string routineType, CancellationToken cancellationToken)
    {
        var result = GetRoutines(database, routineType, cancellationToken);
        foreach (var routine in result)
        {
            // Parameters are restricted by schema and name only; the database is not passed.
            routine.Parameters = await GetParameterSchemasAsync(routine.Schema, routine.Name, cancellationToken);
        }
        return result;
    }

    public virtual Task<IReadOnlyList<IProcedureSchema>> GetProceduresAsync(string database, CancellationToken cancellationToken)
    {
        return Task.FromResult<IReadOnlyList<IProcedureSchema>>(GetRoutines(database, "PROCEDURE", cancellationToken));
    }

    public virtual async Task<IReadOnlyList<IProcedureSchema>> GetProceduresWithAllDataAsync(string database, CancellationToken cancellationToken)
    {
        return await GetRoutinesWithParametersAsync(database, "PROCEDURE", cancellationToken);
    }

    public virtual Task<IReadOnlyList<IFunctionSchema>> GetFunctionsAsync(string database, CancellationToken cancellationToken)
    {
        return Task.FromResult<IReadOnlyList<IFunctionSchema>>(GetRoutines(database, "FUNCTION", cancellationToken));
    }

    public virtual async Task<IReadOnlyList<IFunctionSchema>> GetFunctionsWithAllDataAsync(string database, CancellationToken cancellationToken)
    {
        return await GetRoutinesWithParametersAsync(database, "FUNCTION", cancellationToken);
    }

    /// <summary>
    /// The parameters of the collection "ProcedureParameters" of one routine.
    /// </summary>
    public virtual Task<IReadOnlyList<IParameterSchema>> GetParameterSchemasAsync(string schema, string objectName, CancellationToken cancellationToken)
    {
        var result = new List<IParameterSchema>();
        // The database restriction is null here; only schema and routine name restrict the rows.
        foreach (DataRow row in GetSchema("ProcedureParameters", GetRestrictions("ProcedureParameters", null, schema, objectName)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var typeName = ReadString(row, "DATA_TYPE", "DATATYPE");
            result.Add(new ParameterSchema
            {
                Position = (int)ReadNumber(row, "ORDINAL_POSITION", "POSITION"),
                Mode = ReadString(row, "PARAMETER_MODE", "IN_OUT"),
                Name = ReadString(row, "PARAMETER_NAME", "ARGUMENT_NAME"),
                TypeName = typeName,
                DataType = typeName == null ? null : ConvertNetType(typeName),
                SpecificCatalog = ReadString(row, "SPECIFIC_CATALOG"),
                SpecificSchema = ReadString(row, "SPECIFIC_SCHEMA", "OWNER"),
                SpecificName = ReadString(row, "SPECIFIC_NAME", "OBJECT_NAME")
            });
        }
        return Task.FromResult<IReadOnlyList<IParameterSchema>>(result);
    }

    public virtual Task<IReadOnlyList<ITriggerSchema>> GetTriggersAsync(string database, CancellationToken cancellationToken)
    {
        var result = new List<ITriggerSchema>();
        foreach (DataRow row in GetSchema("Triggers", GetRestrictions("Triggers", database, null, null)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            result.Add(new DbObjectSchema(ReadString(row, "TRIGGER_CATALOG") ?? database, ReadString(row, "TRIGGER_SCHEMA", "OWNER"), ReadString(row, "TRIGGER_NAME")));
        }
        return Task.FromResult<IReadOnlyList<ITriggerSchema>>(result);
    }

    /// <summary>
    /// The columns of the collection "Columns" for the table (all tables when table is null), in the
    /// order the driver gives.
    /// </summary>
    public virtual Task<IReadOnlyList<IColumnSchema>> GetColumnsAsync(string database, string table, string schema, CancellationToken cancellationToken)
    {
        var result = new List<IColumnSchema>();
        foreach (DataRow row in GetSchema("Columns", GetRestrictions("Columns", database, schema, table)).Rows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A missing type reads as an empty string, so ColumnSchema never gets a null dbType.
            var dbType = ReadString(row, "DATA_TYPE", "DATATYPE") ?? string.Empty;
            var columnDefault = ReadString(row, "COLUMN_DEFAULT", "COLUMN_DEF", "DATA_DEFAULT");
            result.Add(new ColumnSchema((int)ReadNumber(row, "ORDINAL_POSITION", "ID"), ReadString(row, "COLUMN_NAME"), dbType)
            {
                TableSchema = ReadString(row, "TABLE_SCHEMA", "OWNER"),
                TableName = ReadString(row, "TABLE_NAME"),
                IsNullable = ReadString(row, "IS_NULLABLE", "NULLABLE") is "YES" or "Y",
                IsIdentity = ReadString(row, "IS_IDENTITY") == "YES"
                             || ReadString(row, "EXTRA")?.Contains("auto_increment", StringComparison.OrdinalIgnoreCase) == true
                             || columnDefault?.StartsWith("nextval(", StringComparison.OrdinalIgnoreCase) == true,
                DataType = ConvertNetType(dbType),
                Length = ReadNumber(row, "CHARACTER_MAXIMUM_LENGTH", "LENGTH"),
                NumericPrecision = (int)ReadNumber(row, "NUMERIC_PRECISION", "PRECISION"),
                NumericScale = (int)ReadNumber(row, "NUMERIC_SCALE", "SCALE"),
                ColumnDefault = columnDefault
            });
        }
        return Task.FromResult<IReadOnlyList<IColumnSchema>>(result);
    }

    /// <summary>
    /// The columns of GetColumnsAsync that have a default value.
    /// </summary>
    public virtual async Task<IReadOnlyList<IColumnSchema>> GetDefaultValueColumnsAsync(string database, string table, string schema, CancellationToken cancellationToken)
    {
        var columns = await GetColumnsAsync(database, table, schema, cancellationToken);
        // Empty defaults are left out along with null ones.
        return columns.Where(x => !string.IsNullOrEmpty(x.ColumnDefault)).ToList();
    }
}
