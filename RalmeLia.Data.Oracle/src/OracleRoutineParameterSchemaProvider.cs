/*
 * Looks up the parameter list of an Oracle stored procedure or function from the data dictionary
 * and returns it as DynamicModel rows, one per argument. A RoutineNameInfo is first routed to one
 * of four subclass hooks, which build a QueryParameter holding the procedure rows, their object id
 * and the argument view to read. The argument query then runs against that object id, and
 * procedure overloads that have no arguments are padded in as placeholder rows. For package
 * routines, rows are filtered to either procedures or functions. If nothing is found, the name is
 * resolved once through user or public synonyms and the lookup is repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Oracle
{
    internal abstract class OracleRoutineParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        /// <summary>
        /// Template for subclasses: {0} is a procedures view and {1} the WHERE condition. Parameter
        /// columns are null so that each row has the same shape as an argument row and can stand in
        /// for a routine without arguments. Column 0 holds the overload and column 9 the object_id
        /// that QueryParameter reads. Position 1 keeps these rows from being taken as a function
        /// return value, which sits at position 0.
        /// </summary>
        protected const string SQL_PROCEDURE = @"
SELECT overload as object_uniqueidentifier,
       null as parameter_name, 
       null as parameter_datatype,
       null as parameter_mode,
       null as parameter_precision,
       null as parameter_scale,
       null as parameter_defaultvalue,
       null as parameter_size,
       1 as position, 
       object_id
  FROM {0} procs 
 WHERE {1}";
        /// <summary>
        /// {0} is the arguments view, {1} the object id and {2} the quote-escaped routine name.
        /// data_level = 0 keeps top-level arguments and leaves out members of composite types.
        /// Ordering by overload, then position, keeps each overload's arguments together and in
        /// declaration order.
        /// </summary>
        private const string SQL_PROCEDURE_PARAMETERS = @"
SELECT arg.overload as object_uniqueidentifier,
       arg.argument_name as parameter_name, 
       arg.data_type as parameter_datatype,
       arg.in_out as parameter_mode,
       arg.data_precision as parameter_precision,
       arg.data_scale as parameter_scale,
       arg.default_value as parameter_defaultvalue,
       arg.char_length as parameter_size,
       arg.POSITION as position
  FROM {0} arg
 WHERE arg.data_level = 0 and object_id = {1} and upper(object_name)=upper('{2}')
 ORDER BY arg.overload, arg.POSITION";
        /// <summary>
        /// Returns the session user and the current schema in one row; GetCurrentSchema compares
        /// the two.
        /// </summary>
        private const string SQL_CURRENT_USER = @"select sys_context('userenv', 'current_user'), sys_context('userenv', 'current_schema') from dual";

        /// <summary>
        /// View names that subclasses put into the SQL templates, from either the all_ or the user_
        /// dictionary views.
        /// </summary>
        protected const string ALL_PROCEDURES_TABLE = "all_procedures";
        protected const string USER_PROCEDURES_TABLE = "user_procedures";
        protected const string ALL_ARGUMENTS_TABLE = "all_arguments";
        protected const string USER_ARGUMENTS_TABLE = "user_arguments";

        /// <summary>
        /// Chooses which half RemoveValidParameter keeps for package routines: true keeps overloads
        /// without a position-0 return value, false keeps those with one.
        /// </summary>
        protected abstract bool IsParseProcedure { get; }
        /// <summary>
        /// The four hooks cover the name shapes that the private router recognises: a bare name,
        /// owner plus name, owner plus package plus name, and package plus name with the package
        /// lookup row.
        /// </summary>
        protected abstract QueryParameter GetQueryParameter(string routineName, ISqlGenerationHelper helper);
        protected abstract QueryParameter GetQueryParameter(string owner, string routineName, ISqlGenerationHelper helper);
        protected abstract QueryParameter GetQueryParameter(string owner, string packageName, string routineName, ISqlGenerationHelper helper);
        protected abstract QueryParameter GetQueryParameter(string packageName, string routineName, DynamicModel package, ISqlGenerationHelper helper);
        protected abstract Task<QueryParameter> GetQueryParameterAsync(string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken);
        protected abstract Task<QueryParameter> GetQueryParameterAsync(string owner, string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken);
        protected abstract Task<QueryParameter> GetQueryParameterAsync(string owner, string packageName, string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken);
        protected abstract Task<QueryParameter> GetQueryParameterAsync(string packageName, string routineName, DynamicModel package, ISqlGenerationHelper helper, CancellationToken cancellationToken);

        public OracleRoutineParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// A second lookup is made only when the first returns no rows, and it is made at most
        /// once. A null from the synonym lookup leaves the empty list as the result.
        /// </summary>
        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            IList<DynamicModel> parameters = GetParameters(nameInfo, helper);
            if (parameters.Count == 0)
            {
                nameInfo = GetNameInfoFromSynonyms(nameInfo);
                if (nameInfo != null)
                {
                    parameters = GetParameters(nameInfo, helper);
                }
            }
            return parameters;
        }

        protected override async Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            IList<DynamicModel> result = await GetParametersAsync(nameInfo, helper, cancellationToken);

            if (result.Count == 0)
            {
                nameInfo = await GetNameInfoFromSynonymsAsync(nameInfo, cancellationToken);
                if (nameInfo != null)
                {
                    result = await GetParametersAsync(nameInfo, helper, cancellationToken);
                }
            }

            return result;
        }

        /// <summary>
        /// char_length is null for argument types that have no character length, and that case maps
        /// to size 0.
        /// </summary>
        protected override int GetSize(DynamicModel parameter)
        {
            int? value = parameter.GetValue<int?>("parameter_size");
            if (!value.HasValue)
            {
                return 0;
            }

            return value.Value;
        }

        /// <summary>
        /// Takes one of three outcomes. With no procedure rows, the routine does not exist here, so
        /// the result is an empty list. With procedure rows but no argument rows, the result is a
        /// single procedure row. Otherwise the result is the argument rows plus placeholders for
        /// overloads that have no arguments.
        /// </summary>
        private IList<DynamicModel> GetParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            var queryCondition = GetQueryParameter(nameInfo, helper);
            if (queryCondition.ProcedureInfo.Count < 1)
            {
                return new List<DynamicModel>();
            }

            // Delimiters are stripped and quotes doubled (a'b becomes a''b) so that the name fits
            // inside the quoted literal of the template.
            var name = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Name));
            var sql = string.Format(SQL_PROCEDURE_PARAMETERS, queryCondition.ArgTable, queryCondition.ObjectId, name);

            var parameters = _dataContext.SqlExecutor.Select<DynamicModel>(sql);
            if (parameters.Count < 1)
            {
                // Here the routine exists but takes no arguments, so its first procedure row, with
                // null parameter columns, stands for it.
                return new List<DynamicModel> { queryCondition.ProcedureInfo.FirstOrDefault() };
            }

            // Runs before the package filter so that argument-less overloads are also sorted into
            // procedure or function.
            AddNoParameterRoutine(queryCondition.ProcedureInfo, parameters);

            if (queryCondition.DefinedInPackage)
            {
                return RemoveValidParameter(parameters);
            }

            return parameters;
        }

        /// <summary>
        /// Asynchronous twin of GetParameters, with the same three outcomes and the same order of
        /// steps.
        /// </summary>
        private async Task<IList<DynamicModel>> GetParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var queryCondition = await GetQueryParameterAsync(nameInfo, helper, cancellationToken);
            if (queryCondition.ProcedureInfo.Count < 1)
            {
                return new List<DynamicModel>();
            }

            var name = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Name));
            var sql = string.Format(SQL_PROCEDURE_PARAMETERS, queryCondition.ArgTable, queryCondition.ObjectId, name);

            var parameters = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, Array.Empty<object>(), cancellationToken);
            if (parameters.Count < 1)
            {
                return new List<DynamicModel> { queryCondition.ProcedureInfo.FirstOrDefault() };
            }

            AddNoParameterRoutine(queryCondition.ProcedureInfo, parameters);

            if (queryCondition.DefinedInPackage)
            {
                return RemoveValidParameter(parameters);
            }

            return parameters;
        }

        /// <summary>
        /// Adds to the list in place. For example, if overloads 1 and 2 are in procedureInfo but
        /// only overload 1 has argument rows, the procedure row of overload 2 is appended. Rows
        /// with a blank overload are skipped, so routines without overloads are never padded here.
        /// </summary>
        private void AddNoParameterRoutine(IList<DynamicModel> procedureInfo, IList<DynamicModel> parameter)
        {
            foreach (var item in procedureInfo.Where(m => !string.IsNullOrWhiteSpace(m.GetValue<string>(0))))
            {
                if (!parameter.Any(m => item.GetValue<string>(0).Equals(m.GetValue<string>(0))))
                {
                    parameter.Add(item);
                }
            }
        }

        /// <summary>
        /// Routes by which name parts are present. When Database is set, it is passed as owner and
        /// Schema as package. When only Schema is set, it is first checked as a package name and,
        /// if no package matches, taken as the owner. When neither is set, the session's current
        /// schema is used as owner if it differs from the user.
        /// </summary>
        private QueryParameter GetQueryParameter(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            QueryParameter condition;
            if (!string.IsNullOrWhiteSpace(nameInfo.Database))
            {
                condition = GetQueryParameter(nameInfo.Database, nameInfo.Schema, nameInfo.Name, helper);
            }
            else if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var packageSql = GetCheckPackageSql(nameInfo.Schema, helper);
                var package = _dataContext.SqlExecutor.SelectOne<DynamicModel>(packageSql);
                // Schema names a package. When the session schema differs from the user, that
                // schema is passed as the package owner; otherwise the package lookup row is
                // handed to the hook.
                if (package != null)
                {
                    var currentSchema = GetCurrentSchema();
                    if (string.IsNullOrWhiteSpace(currentSchema))
                    {
                        condition = GetQueryParameter(nameInfo.Schema, nameInfo.Name, package, helper);
                    }
                    else
                    {
                        condition = GetQueryParameter(currentSchema, nameInfo.Schema, nameInfo.Name, helper);
                    }
                }
                else
                {
                    condition = GetQueryParameter(nameInfo.Schema, nameInfo.Name, helper);
                }
            }
            else
            {
                var currentSchema = GetCurrentSchema();
                if (string.IsNullOrWhiteSpace(currentSchema))
                {
                    condition = GetQueryParameter(nameInfo.Name, helper);
                }
                else
                {
                    condition = GetQueryParameter(currentSchema, nameInfo.Name, helper);
                }
            }

            return condition;
        }

        private async Task<QueryParameter> GetQueryParameterAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            QueryParameter condition;
            if (!string.IsNullOrWhiteSpace(nameInfo.Database))
            {
                condition = await GetQueryParameterAsync(nameInfo.Database, nameInfo.Schema, nameInfo.Name, helper, cancellationToken);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
                {
                    var packageSql = GetCheckPackageSql(nameInfo.Schema, helper);
                    var package = await _dataContext.SqlExecutor.SelectOneAsync<DynamicModel>(packageSql, Array.Empty<object>(), cancellationToken);
                    if (package != null)
                    {
                        var currentSchema = await GetCurrentSchemaAsync(cancellationToken);
                        if (string.IsNullOrWhiteSpace(currentSchema))
                        {
                            condition = await GetQueryParameterAsync(nameInfo.Schema, nameInfo.Name, package, helper, cancellationToken);
                        }
                        else
                        {
                            condition = await GetQueryParameterAsync(currentSchema, nameInfo.Schema, nameInfo.Name, helper, cancellationToken);
                        }
                    }
                    else
                    {
                        condition = await GetQueryParameterAsync(nameInfo.Schema, nameInfo.Name, helper, cancellationToken);
                    }
                }
                else
                {
                    var currentSchema = await GetCurrentSchemaAsync(cancellationToken);
                    if (string.IsNullOrWhiteSpace(currentSchema))
                    {
                        condition = await GetQueryParameterAsync(nameInfo.Name, helper, cancellationToken);
                    }
                    else
                    {
                        condition = await GetQueryParameterAsync(currentSchema, nameInfo.Name, helper, cancellationToken);
                    }
                }
            }

            return condition;
        }

        /// <summary>
        /// Result of a hook, holding the procedure rows for the routine, the arguments view to
        /// query and whether the routine belongs to a package.
        /// </summary>
        protected class QueryParameter
        {
            public QueryParameter(string argTable, bool definedInPackage, IList<DynamicModel> procedureInfo)
            {
                ArgTable = argTable;
                ProcedureInfo = procedureInfo;
                DefinedInPackage = definedInPackage;
                // ObjectId stays 0 when there are no procedure rows. Callers check
                // ProcedureInfo.Count before they use it.
                if (ProcedureInfo.Count > 0)
                {
                    var item = ProcedureInfo.FirstOrDefault();
                    // Column 9 is object_id in the SQL_PROCEDURE layout. Every row of one routine
                    // is assumed to share the first row's object id.
                    ObjectId = item.GetValue<int>(9);
                }
            }

            public int ObjectId { get; }

            public string ArgTable { get; }

            public bool DefinedInPackage { get; }

            public IList<DynamicModel> ProcedureInfo { get; }
        }

        /// <summary>
        /// Keeps either the procedures or the functions (recognized by a return value at position 0)
        /// </summary>
        private IList<DynamicModel> RemoveValidParameter(IList<DynamicModel> parameters)
        {
            // Collects the overload id (column 0) of every row at position 0, which is the return
            // value of a function. This sequence is evaluated again for each row that the filters
            // below test.
            var functions = parameters
                                .Where(m => m.GetValue("position") != null && (decimal)m.GetValue("position") == decimal.Zero)
                                .Select(m => m.GetValue(0));

            if (IsParseProcedure)
            {
                return parameters.Where(m => !functions.Contains(m.GetValue(0))).ToList();
            }

            return parameters.Where(m => functions.Contains(m.GetValue(0))).ToList();
        }

        /// <summary>
        /// Unions the user's own packages, with a blank owner, and every package the user can see
        /// with its owner. Quotes are doubled before the name goes into the literal.
        /// </summary>
        private string GetCheckPackageSql(string packageName, ISqlGenerationHelper helper)
        {
            packageName = EscapeLiteral(helper.RemoveDelimitIdentifier(packageName));

            return string.Format(@"
SELECT '' as owner, object_name
  FROM user_objects 
 WHERE object_type = 'PACKAGE'
   AND upper(object_name) = upper('{0}')
union
SELECT owner, object_name
  FROM all_objects 
 WHERE object_type = 'PACKAGE'
   AND upper(object_name) = upper('{0}')", packageName);
        }

        private RoutineNameInfo GetNameInfoFromSynonyms(RoutineNameInfo nameInfo)
        {
            IList<DynamicModel> result = new List<DynamicModel>();
            // The user's own synonyms are checked only when no schema was given. If that finds
            // nothing, or a schema was given, the all_synonyms lookup follows and is filtered by
            // owner when a schema is present.
            if (string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var sql = GetSynonymSql(nameInfo, isUserTable: true);
                result = _dataContext.SqlExecutor.Select<DynamicModel>(sql);
            }

            if (result.Count < 1)
            {
                var sql = GetSynonymSql(nameInfo, false);
                result = _dataContext.SqlExecutor.Select<DynamicModel>(sql);
            }

            if (result.Count > 0)
            {
                // The target's owner goes into Schema and Database stays empty, so the repeated
                // lookup takes the schema branch, where the owner is tested as a package name
                // before it is used as the owner.
                var model = new RoutineNameInfo
                {
                    Schema = result[0].GetValue<string>(0),
                    Name = result[0].GetValue<string>(1)
                };
                model.FullName = model.Schema + "." + model.Name;
                return model;
            }

            return null;
        }

        private async Task<RoutineNameInfo> GetNameInfoFromSynonymsAsync(RoutineNameInfo nameInfo, CancellationToken cancellationToken)
        {
            IList<DynamicModel> result = new List<DynamicModel>();
            if (string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var sql = GetSynonymSql(nameInfo, isUserTable: true);
                result = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, Array.Empty<object>(), cancellationToken);
            }

            if (result.Count < 1)
            {
                var sql = GetSynonymSql(nameInfo, false);
                result = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, Array.Empty<object>(), cancellationToken);
            }

            if (result.Count > 0)
            {
                var model = new RoutineNameInfo
                {
                    Schema = result[0].GetValue<string>(0),
                    Name = result[0].GetValue<string>(1)
                };
                model.FullName = model.Schema + "." + model.Name;
                return model;
            }

            return null;
        }

        /// <summary>
        /// Matches synonym_name against the upper-cased routine name. The owner filter is added
        /// only for all_synonyms, because user_synonyms holds only the session user's own synonyms.
        /// </summary>
        private string GetSynonymSql(RoutineNameInfo nameInfo, bool isUserTable)
        {
            var whereSql = "synonym_name=upper('" + EscapeLiteral(nameInfo.Name) + "')";
            if (isUserTable)
            {
                return "select table_owner, table_name from user_synonyms where " + whereSql;
            }

            if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                whereSql += " and owner=upper('" + EscapeLiteral(nameInfo.Schema) + "')";
            }

            return "select table_owner, table_name from all_synonyms where " + whereSql;
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted SQL string literal. Null
        /// passes through unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Queries only when the context is set up for long connections and the executor is a
        /// concrete SqlExecutor; otherwise it returns an empty string.
        /// </summary>
        private string GetCurrentSchema()
        {
            if (IsLongConnection())
            {
                var sqlExecutor = _dataContext.SqlExecutor as SqlExecutor;
                if (sqlExecutor != null)
                {
                    var model = sqlExecutor.Select<DynamicModel>(SQL_CURRENT_USER, false);
                    if (model.Count > 0)
                    {
                        var user = model[0].GetValue<string>(0);
                        var schema = model[0].GetValue<string>(1);
                        // The schema is returned only when it differs from the session user. For
                        // example, user A with current schema B yields B, while A with A yields an
                        // empty string, so callers fall back to the plain lookup.
                        if (!user.Equals(schema))
                        {
                            return schema;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Asynchronous twin of GetCurrentSchema with the same conditions and return values.
        /// </summary>
        private async Task<string> GetCurrentSchemaAsync(CancellationToken cancellationToken)
        {
            if (IsLongConnection())
            {
                var sqlExecutor = _dataContext.SqlExecutor as SqlExecutor;
                if (sqlExecutor != null)
                {
                    var model = await sqlExecutor.SelectAsync<DynamicModel>(SQL_CURRENT_USER, false, Array.Empty<object>(), cancellationToken);
                    if (model.Count > 0)
                    {
                        var user = model[0].GetValue<string>(0);
                        var schema = model[0].GetValue<string>(1);
                        if (!user.Equals(schema))
                        {
                            return schema;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns false when the context options are not a DataContextOptions instance.
        /// </summary>
        private bool IsLongConnection()
        {
            var dataContextOptions = _dataContext.ContextOptions as DataContextOptions;
            return dataContextOptions != null && dataContextOptions.LongConnection;
        }
    }
}
