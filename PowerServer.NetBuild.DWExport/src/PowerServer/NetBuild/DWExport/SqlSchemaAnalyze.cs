/*
 * Asks a live database, via a provider built from an IDbSchemaProvider's type and connection
 * string, for the result-column and parameter schemas of a DataWindow's SQL or stored routine. The
 * constructor copies optional connection parameters into the provider's context options;
 * GetSqlBuilder parses SQL text or a procedure call into an ISqlBuilder, which the other methods
 * render with ToSqlString before querying the AdoDbSchemaProvider. SELECT text goes through
 * GetSqlColumnSchemAsync, routines through GetProcedureOrFunctionColumnSchemaAsync, which tries
 * procedures and then functions. All calls share one provider, so option changes made by one call
 * remain for later calls on the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DallaVo.Data;
using RalmeLia.Data;
using PowerServer.NetBuild.DWExport;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.NetBuild.DWExport
{
    /// <summary>
    /// Provides access to database schema using database structure information
    /// </summary>
    class SqlSchemaAnalyze
    {
        /// <summary>
        /// Database kind read once at the end of the constructor, after the options are applied; it
        /// decides which parameter list GetSqlColumnSchemAsync sends.
        /// </summary>
        private readonly DatabaseType _dbType;
        /// <summary>
        /// Single provider created in the constructor; its DataContext renders SQL, parses it, runs
        /// the schema queries and holds the options every method reads.
        /// </summary>
        private readonly IDbProvider _dbProvider;
        /// <summary>
        /// Stays false unless the IsNullableType connection parameter parses as a boolean; when
        /// true, every SELECT result column is reported nullable whatever the database says.
        /// </summary>
        private readonly bool _isColumnNullableType;

        public SqlSchemaAnalyze(IDbSchemaProvider schemaProvider)
        {
            _dbProvider = DbProviderFactory.GetDbProvider(schemaProvider.DbType, schemaProvider.GetConnectionString());
            var DelimitIdentifierObj = schemaProvider.GetConnectionOtheParameter("DelimitIdentifier");
            // DelimitIdentifier is applied only when the stored value is already a boxed bool; a
            // string such as "true" is ignored and the provider's setting stays as it was.
            if (DelimitIdentifierObj != null && DelimitIdentifierObj is bool)
            {
                bool delimitIdentifier = (bool)DelimitIdentifierObj;
                _dbProvider.DataContext.ContextOptions.DelimitIdentifier = delimitIdentifier; 
            }

            var outJoinSyntaxObj = schemaProvider.GetConnectionOtheParameter("OuterJoinSyntax");
            if (!string.IsNullOrWhiteSpace(outJoinSyntaxObj?.ToString()))
            {
                // The value's text must name an OutJoinSyntax member with matching case, or its
                // number, for Enum.TryParse to succeed; blank or unparsable text leaves the
                // provider's outer join setting unchanged.
                if (System.Enum.TryParse(outJoinSyntaxObj.ToString(), out OutJoinSyntax outJoinSyntax))
                {
                    _dbProvider.DataContext.ContextOptions.SetOutJoinSyntax(outJoinSyntax);     
                }
            }

            var isNullableTypeObj = schemaProvider.GetConnectionOtheParameter("IsNullableType");
            if (!string.IsNullOrWhiteSpace(isNullableTypeObj?.ToString()))
            {
                // Unlike DelimitIdentifier, any value whose text bool.TryParse accepts counts
                // here, so both a boxed true and the string "True" set the flag; anything else
                // leaves it false.
                if (bool.TryParse(isNullableTypeObj.ToString(), out bool isColumnNullableType))
                {
                    _isColumnNullableType = isColumnNullableType;
                }
            }

            // Taken from the provider's context options, the same source the procedure and
            // function lookups read directly.
            _dbType = _dbProvider.DataContext.ContextOptions.DatabaseType;
        }


        /// <summary>
        /// According to the Sql type data name,return Type type and corresponding database type name
        /// </summary>
        public TypeInfo? GetTypeInfo(string dbTypeName)
        {
            // Hands the database type name straight to the provider; a null result means the
            // provider returned none.
            return _dbProvider.GetTypeInfo(dbTypeName);
        }

        /// <summary>
        /// Get the schema of the column
        /// </summary>
        public async Task<IReadOnlyList<DBColumnSchema>> GetSqlColumnSchemAsync(ISqlBuilder sqlBuilder, IReadOnlyDictionary<string, KeyValuePair<System.Type, string>> dwParams, CancellationToken cancellationToken)
        {
            // Renders the parsed query in the provider's SQL dialect; this rendered text, not the
            // original, is what gets parsed and described below.
            string sqlStatement = sqlBuilder.ToSqlString(_dbProvider.DataContext);
            List<AdoDbParameter>? parameters = null;
            // Builds one input parameter per used builder parameter, in the builder's order. Its
            // value is a default for the parameter's data type, derived from the DataWindow
            // argument's string when dwParams holds an entry under the parameter's Name, otherwise
            // from an empty string. Entries that are not SqlBuilderParameter become null items, so
            // positions stay aligned with the builder.
            parameters = sqlBuilder.UsedParameters.Select(m =>
            {
                if (m.Value is SqlBuilderParameter sqlBuilderParameter)
                {
                    string stringPR = string.Empty;
                    // dwParams is looked up by the argument Name, while the ADO parameter takes
                    // ParameterName, so the two names can differ.
                    if (dwParams.TryGetValue(sqlBuilderParameter.Name, out KeyValuePair<System.Type, string> kv))
                    {
                        stringPR = kv.Value;
                    }
                    return new AdoDbParameter(sqlBuilderParameter.ParameterName, DataTypeUtils.GetDefaultValue(m.Value.DataType, stringPR), m.Value.DataType, ParameterDirection.Input);
                }
                return null;
            }).ToList();

            // Sets DisableBind on the shared context options before parsing; it is not restored
            // here, so later calls on this instance run with it on too.
            _dbProvider.DataContext.ContextOptions.SetDisableBind(true);
            // The parser returns both the statement to describe and its bound parameters; the
            // statement is always used, the bound parameters only for MySql.
            PbCrudSqlInfo pbCrudSqlInfo = _dbProvider.DataContext.PbCrudSqlSyntaxParser.Parse(sqlStatement, parameters, true);
            List<DBColumnSchema> results = new List<DBColumnSchema>();

            // MySql is described with the parser's bound parameters; every other database gets the
            // list built above.
            IReadOnlyList<DbColumnInfo>? columns = await _dbProvider.DataContext.AdoDbSchemaProvider.GetSqlColumnSchemaAsync(pbCrudSqlInfo.SqlStatement,
                _dbType != DatabaseType.MySql ? parameters : pbCrudSqlInfo.BoundParameters, cancellationToken);

            // A null column list yields an empty result rather than an error.
            if (columns != null)
            {
                foreach (var column in columns)
                {
                    // Cancellation stops the loop and returns the columns gathered so far instead
                    // of throwing.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // IsNullable example: with the flag off, a NOT NULL database column gives
                    // false || false = false; with the flag on it is true regardless of the
                    // database.
                    DBColumnSchema dbColumn = new DBColumnSchema(column.ColumnName)
                    {
                        Ordinal = column.ColumnOrdinal,
                        DbType = column.TypeName,
                        Type = column.DataType,
                        IsNullable = _isColumnNullableType || column.IsNullable,
                        IsIdentity = column.IsIdentity,
                    };

                    results.Add(dbColumn);
                }
            }
            return results;
        }

        /// <summary>
        /// Get the name of the procedure or function
        /// </summary>
        public string? GetProcedureName(ISqlBuilder sqlBuilder)
        {
            // Returns the builder rendered for this provider, the same text the parameter lookups
            // below pass as the routine name.
            return sqlBuilder.ToSqlString(_dbProvider.DataContext);
        }

        /// <summary>
        /// Get the SqlBuilder
        /// </summary>
        public ISqlBuilder GetSqlBuilder(string sqlText, bool IsProcedure, IReadOnlyDictionary<string, System.Type> arguments)
        {
            // A fresh parser per call, with an empty first argument on both branches; only the
            // SELECT branch gets the data context, so procedure parsing does not depend on the
            // provider.
            PbRetrieveParser pbRetrieveParser = new PbRetrieveParser();
            if (IsProcedure)
            {
                return pbRetrieveParser.ParserProcedure(string.Empty, sqlText, arguments);
            }
            else
            {
                return pbRetrieveParser.ParserSqlSelect(string.Empty, sqlText, arguments, _dbProvider.DataContext);
            }
        }

        /// <summary>
        /// Get the parameters information
        /// </summary>
        public async Task<IReadOnlyList<KeyValuePair<string, string>>?> GetProcedureOrFunctionParameterSchemaAsync(ISqlBuilder sqlBuilder, CancellationToken cancellationToken)
        {
            // Procedures are looked up first; the function lookup runs only when that returns
            // null, that is when no procedure schema exists or several overloads match by count
            // but none by name.
            ProcedureSchema? selected = await GetProcedureParameterSchemaAsyc(sqlBuilder, cancellationToken);
            if (selected == null)
            {
                selected = await GetFunctionParameterSchemaAsyc(sqlBuilder, cancellationToken);
            }
            // Null is returned both when nothing was found and when the chosen routine has no
            // parameters; otherwise all its parameters, outputs included, come back as name and
            // type-name pairs in schema order.
            if (selected is not null && selected.Parameters.Count > 0)
            {
                List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
                foreach (var item in selected.Parameters)
                {
                    parameters.Add(new KeyValuePair<string, string>(item.ParameterName, item.TypeName));
                }
                return parameters;
            }
            return null;
        }

        /// <summary>
        /// Get the parameters information about procedure
        /// </summary>
        private async Task<ProcedureSchema?> GetProcedureParameterSchemaAsyc(ISqlBuilder sqlBuilder, CancellationToken cancellationToken)
        {
            // The rendered builder text serves as the procedure name; the provider may return
            // several schemas for it, one per overload.
            string procedureName = sqlBuilder.ToSqlString(_dbProvider.DataContext);
            IReadOnlyList<ProcedureSchema> procedureSchemas = await _dbProvider.DataContext.AdoDbSchemaProvider.GetProcedureParameterSchemaAsync(procedureName, cancellationToken);
            IList<ProcedureSchema> procedures;
            // Overloads are kept when their count of input-like parameters equals the number of
            // used builder parameters. On Oracle only parameters that are both output and
            // cursor-typed are left out of the count; elsewhere every output and every
            // cursor-typed parameter is left out. Example: (id IN, name OUT, rc OUT cursor) counts
            // 2 on Oracle and 1 elsewhere, so a single used argument matches it only outside
            // Oracle.
            if (_dbProvider.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                procedures = procedureSchemas.Where(x => { return x.Parameters.Count(p => p.Direction != ParameterDirection.Output || p.ClrType != typeof(ICursor)) == sqlBuilder.UsedParameters.Count; }).ToList();
            }
            else
            {
                procedures = procedureSchemas.Where(x => { return x.Parameters.Count(p => p.Direction != ParameterDirection.Output && p.ClrType != typeof(ICursor)) == sqlBuilder.UsedParameters.Count; }).ToList();
            }
            ProcedureSchema selected = null;
            // With several candidates, the first whose leading parameter names equal the used
            // parameters' Names, in order and case-sensitively, wins; if none does, selected stays
            // null. parameters[i] stays in range because the used count equals the filtered count,
            // which never exceeds the schema's parameter count.
            if (procedures.Count > 1)
            {
                foreach (ProcedureSchema item in procedures)
                {
                    List<IAdoDbParameter> parameters = item.Parameters.ToList();
                    int i = 0;
                    foreach (var kv in sqlBuilder.UsedParameters)
                    {
                        if (!parameters[i].ParameterName.Equals(kv.Value.Name))
                        {
                            break;
                        }
                        i++;
                    }
                    if (i == sqlBuilder.UsedParameters.Count)
                    {
                        selected = item;
                        break;
                    }
                }

            }
            else if (procedures.Count == 1)
            {
                selected = procedures.FirstOrDefault();
            }
            else
            {
                selected = procedureSchemas.FirstOrDefault();
            }
            return selected;
        }

        /// <summary>
        /// Get the parameters information about function
        /// </summary>
        private async Task<ProcedureSchema?> GetFunctionParameterSchemaAsyc(ISqlBuilder sqlBuilder, CancellationToken cancellationToken)
        {
            string procedureName = sqlBuilder.ToSqlString(_dbProvider.DataContext);
            IReadOnlyList<ProcedureSchema> proceduresSchema = await _dbProvider.DataContext.AdoDbSchemaProvider.GetFunctionParameterSchemaAsync(procedureName, cancellationToken);
            IList<ProcedureSchema> procedures;
            // Mirrors the procedure lookup, with the same Oracle and non-Oracle counting and the
            // same name tie-break, but against function schemas.
            if (_dbProvider.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                procedures = proceduresSchema.Where(x => { return x.Parameters.Count(p => p.Direction != ParameterDirection.Output || p.ClrType != typeof(ICursor)) == sqlBuilder.UsedParameters.Count; }).ToList();
            }
            else
            {
                procedures = proceduresSchema.Where(x => { return x.Parameters.Count(p => p.Direction != ParameterDirection.Output && p.ClrType != typeof(ICursor)) == sqlBuilder.UsedParameters.Count; }).ToList();
            }
            ProcedureSchema selected = null;
            if (procedures.Count > 1)
            {
                foreach (ProcedureSchema item in procedures)
                {
                    List<IAdoDbParameter> parameters = item.Parameters.ToList();
                    int i = 0;
                    foreach (var kv in sqlBuilder.UsedParameters)
                    {
                        if (!parameters[i].ParameterName.Equals(kv.Value.Name))
                        {
                            break;
                        }
                        i++;
                    }
                    if (i == sqlBuilder.UsedParameters.Count)
                    {
                        selected = item;
                        break;
                    }
                }

            }
            else if (procedures.Count == 1)
            {
                selected = procedures.FirstOrDefault();
            }
            else
            {
                // As for procedures, a count mismatch falls back to the first function schema, or
                // null when there is none.
                selected = proceduresSchema.FirstOrDefault();
            }
            return selected;
        }

        /// <summary>
        /// Get the schema of the query result column
        /// </summary>
        public async Task<IReadOnlyList<DBColumnSchema>> GetProcedureOrFunctionColumnSchemaAsync(RalmeLia.Data.ISqlBuilder sqlBuilder, IReadOnlyDictionary<string, KeyValuePair<System.Type, string>> dwParams, CancellationToken cancellationToken)
        {

            IReadOnlyList<DBColumnSchema> results = new List<DBColumnSchema>();

            System.Text.StringBuilder errors = new System.Text.StringBuilder();

            // Any exception from the procedure path, cancellation included, is recorded and
            // triggers the function path; a successful but empty procedure result does not.
            try
            {
                results = await GetProcedureColumnSchemaAsync(sqlBuilder, dwParams, cancellationToken);
            }
            catch (System.Exception ex)
            {
                errors.AppendLine(ex.Message);
            }

            // At this point errors can hold only the procedure message, so this branch runs
            // exactly when the procedure path threw.
            if (errors.Length > 0)
            {
                try
                {
                    results = await GetFunctionColumnSchemaAsync(sqlBuilder, dwParams, cancellationToken);
                }
                catch (System.Exception ex)
                {
                    errors.AppendLine(ex.Message);
                    // If both paths fail, a plain Exception is thrown whose message holds the
                    // procedure error and then the function error, one per line; the original
                    // exception types and stack traces are not carried along.
                    throw new System.Exception(errors.ToString());
                }
            }

            return results;
        }

        /// <summary>
        /// Get the procedure's schema of the query result column
        /// </summary>
        private async Task<IReadOnlyList<DBColumnSchema>> GetProcedureColumnSchemaAsync(RalmeLia.Data.ISqlBuilder sqlBuilder, IReadOnlyDictionary<string, KeyValuePair<System.Type, string>> dwParams, CancellationToken cancellationToken)
        {
            List<DBColumnSchema> results = new List<DBColumnSchema>();
            // Rendered builder text, passed as the procedure to describe.
            string procedure = sqlBuilder.ToSqlString(_dbProvider.DataContext);
            // Same parameter building as for SELECT queries: input parameters valued from dwParams
            // by Name, with null items for entries that are not SqlBuilderParameter.
            List<AdoDbParameter>? parameters = sqlBuilder.UsedParameters.Select(m =>
            {
                if (m.Value is SqlBuilderParameter sqlBuilderParameter)
                {
                    string stringPR = string.Empty;
                    if (dwParams.TryGetValue(sqlBuilderParameter.Name, out KeyValuePair<System.Type, string> kv))
                    {
                        stringPR = kv.Value;
                    }
                    return new AdoDbParameter(sqlBuilderParameter.ParameterName, DataTypeUtils.GetDefaultValue(m.Value.DataType, stringPR), m.Value.DataType, ParameterDirection.Input);
                }
                return null;
            }).ToList();

            // The matched overload's schema drives cursor insertion, directions and names below;
            // when it is null the parameters are sent as built.
            ProcedureSchema selected = await GetProcedureParameterSchemaAsyc(sqlBuilder, cancellationToken);
            if (selected is not null)
            {
                // Only the first cursor-typed parameter is inserted, at its index in the schema,
                // as an input with a null value. Example: schema (p_id, p_cur cursor, p_out) with
                // one argument turns [p_id] into [p_id, p_cur].
                IAdoDbParameter cursor = selected.Parameters.FirstOrDefault(x => x.ClrType == typeof(ICursor));
                if (cursor is not null)
                {
                    // Add the cursor parameter, otherwise the schema acquisition may be incorrect
                    int index = selected.Parameters.ToList().IndexOf(cursor);
                    AdoDbParameter adoDbParameter = new AdoDbParameter(cursor.ParameterName, null, typeof(ICursor), ParameterDirection.Input);
                    parameters.Insert(index, adoDbParameter);
                }


                // Schema and built parameters are paired purely by position, up to the shorter
                // list; Output and InputOutput directions are copied from the schema, and Input
                // stays as built.
                for (int i = 0; i < selected.Parameters.Count && i < parameters.Count; i++)
                {
                   
                    if (selected.Parameters[i].Direction == ParameterDirection.InputOutput || selected.Parameters[i].Direction == ParameterDirection.Output)
                    {
                        parameters[i].Direction = selected.Parameters[i].Direction;
                    }

                    // Names longer than one character are checked by dropping the first character
                    // and parsing the rest as a Guid; a match takes the name of the schema
                    // parameter at the same position.
                    if (!string.IsNullOrWhiteSpace(parameters[i].ParameterName) && parameters[i].ParameterName.Length > 1)
                    {
                        if (System.Guid.TryParse(
                            parameters[i].ParameterName.Substring(1, parameters[i].ParameterName.Length - 1)
                            , out System.Guid guid))
                        {// Prevent parameter names from being guids
                            parameters[i].ParameterName = selected.Parameters[i].ParameterName;
                        }
                    }
                }
            }

            // Each returned result set is walked in order and all columns are flattened into one
            // list, each keeping the Ordinal the provider reported.
            IReadOnlyList<IReadOnlyList<DbColumnInfo>>? columns = await _dbProvider.DataContext.AdoDbSchemaProvider.GetProcedureColumnSchemaAsync(procedure, parameters, cancellationToken);
            if (columns != null)
            {
                foreach (var resultDataSets in columns)
                {
                    // Cancellation ends both loops and returns the columns collected so far.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    foreach (DbColumnInfo column in resultDataSets)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                        DBColumnSchema dbColumn = new DBColumnSchema(column.ColumnName)
                        {
                            Ordinal = column.ColumnOrdinal,
                            DbType = column.TypeName,
                            Type = column.DataType,
                            IsNullable = true, // For procedure result columns, the nullability should always be set to true
                            IsIdentity = column.IsIdentity,
                        };

                        results.Add(dbColumn);
                    }
                }
            }


            return results;
        }

        /// <summary>
        /// Get the function's schema of the query result column
        /// </summary>
        private async Task<IReadOnlyList<DBColumnSchema>> GetFunctionColumnSchemaAsync(RalmeLia.Data.ISqlBuilder sqlBuilder, IReadOnlyDictionary<string, KeyValuePair<System.Type, string>> dwParams, CancellationToken cancellationToken)
        {
            List<DBColumnSchema> results = new List<DBColumnSchema>();

            string procedure = sqlBuilder.ToSqlString(_dbProvider.DataContext);
            // Same parameter building as the procedure path; unlike it, names that parse as Guids
            // are kept as they are.
            List<AdoDbParameter>? parameters = sqlBuilder.UsedParameters.Select(m =>
            {
                if (m.Value is SqlBuilderParameter sqlBuilderParameter)
                {
                    string stringPR = string.Empty;
                    if (dwParams.TryGetValue(sqlBuilderParameter.Name, out KeyValuePair<System.Type, string> kv))
                    {
                        stringPR = kv.Value;
                    }
                    return new AdoDbParameter(sqlBuilderParameter.ParameterName, DataTypeUtils.GetDefaultValue(m.Value.DataType, stringPR), m.Value.DataType, ParameterDirection.Input);
                }
                return null;
            }).ToList();

            // The matched function overload drives cursor insertion and direction copying as in
            // the procedure path.
            ProcedureSchema selected = await GetFunctionParameterSchemaAsyc(sqlBuilder, cancellationToken);
            if (selected is not null)
            {
                IAdoDbParameter cursor = selected.Parameters.FirstOrDefault(x => x.ClrType == typeof(ICursor));
                if (cursor is not null)
                {
                    // Add the cursor parameter, otherwise the schema acquisition may be incorrect
                    int index = selected.Parameters.ToList().IndexOf(cursor);
                    AdoDbParameter adoDbParameter = new AdoDbParameter(cursor.ParameterName, null, typeof(ICursor), ParameterDirection.Input);
                    parameters.Insert(index, adoDbParameter);
                }


                for (int i = 0; i < selected.Parameters.Count && i < parameters.Count; i++)
                {
                    if (selected.Parameters[i].Direction == ParameterDirection.InputOutput || selected.Parameters[i].Direction == ParameterDirection.Output)
                    {
                        parameters[i].Direction = selected.Parameters[i].Direction;
                    }
                }
            }

            // Functions are described as scalar-returning with the parameters built above; result
            // sets are flattened the same way and every column is marked nullable.
            IReadOnlyList<IReadOnlyList<DbColumnInfo>>? columns = await _dbProvider.DataContext.AdoDbSchemaProvider.GetFunctionColumnSchemaAsync(procedure, FunctionReturnType.Scalar, parameters, cancellationToken);
            if (columns != null)
            {
                foreach (var resultDataSets in columns)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    foreach (DbColumnInfo column in resultDataSets)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                        DBColumnSchema dbColumn = new DBColumnSchema(column.ColumnName)
                        {
                            Ordinal = column.ColumnOrdinal,
                            DbType = column.TypeName,
                            Type = column.DataType,
                            IsNullable = true,
                            IsIdentity = column.IsIdentity,
                        };
                        results.Add(dbColumn);
                    }
                }
            }
            return results;
        }
    }

}
