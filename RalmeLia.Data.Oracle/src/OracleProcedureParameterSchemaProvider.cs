/*
 * Finds an Oracle standalone procedure or packaged subprogram in the catalog views and returns its
 * argument metadata rows. Each sync/async GetQueryParameter pair builds SQL with the matching
 * private GetSqlText overload, runs it through _dataContext.SqlExecutor, and wraps the rows in a
 * QueryParameter with the arguments view to read and a flag set to true only for package lookups.
 * Lookups without an owner use the USER_ views, owner-qualified lookups use the ALL_ views, and
 * the package-row lookup picks between them by whether the row names an owner. Unlike the function
 * provider, CreateParameterSchema never inspects catalog rows for a return type.
 */
namespace RalmeLia.Data.Oracle
{
    /// <summary>
    /// Oracle 預存程序參數架構提供器
    /// </summary>
    internal class OracleProcedureParameterSchemaProvider : OracleRoutineParameterSchemaProvider
    {
        /// <summary>
        /// 構造是否解析為預存程序參數
        /// </summary>
        protected override bool IsParseProcedure => true;

        /// <summary>
        /// 建構 Oracle 預存程序參數架構提供器
        /// </summary>
        /// <param name="dataContext">資料內容</param>
        public OracleProcedureParameterSchemaProvider(DataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// 建立函式參數架構
        /// </summary>
        /// <param name="name">參數名稱</param>
        /// <param name="adoDbParameters">所有ado.net參數集合</param>
        /// <param name="dbParameters">原資料行集合</param>
        /// <returns>預存程序參數架構</returns>
        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
            => new(name, adoDbParameters);

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>預存程序參數</returns>
        protected override QueryParameter GetQueryParameter(string routineName, ISqlGenerationHelper helper)
        {
            // The query filters the USER_ procedures view, so only the connected schema's own
            // procedures can match; the arguments view handed on is the USER_ one to stay in that
            // same scope.
            var sqlText = GetSqlText(routineName, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            // The flag is false here and in the owner-qualified pair, and true only in the two
            // package pairs.
            return new QueryParameter(USER_ARGUMENTS_TABLE, false, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <param name="cancellationToken">取消操作的通知</param>
        /// <returns>預存程序參數</returns>
        protected override async Task<QueryParameter> GetQueryParameterAsync(string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            // Builds the same text as the synchronous overload; an empty parameter list is passed
            // because every value is already written into the SQL as a literal.
            var sqlText = GetSqlText(routineName, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            return new QueryParameter(USER_ARGUMENTS_TABLE, false, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>預存程序參數</returns>
        protected override QueryParameter GetQueryParameter(string owner, string routineName, ISqlGenerationHelper helper)
        {
            // An explicit owner means the object may sit in another schema, so the query and the
            // arguments view both come from the ALL_ views.
            var sqlText = GetSqlText(owner, routineName, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            return new QueryParameter(ALL_ARGUMENTS_TABLE, false, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <param name="cancellationToken">取消操作的通知</param>
        /// <returns>預存程序參數</returns>
        protected override async Task<QueryParameter> GetQueryParameterAsync(string owner, string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            // The cancellation token goes to SelectAsync only; building the SQL text is
            // synchronous and cannot be cancelled.
            var sqlText = GetSqlText(owner, routineName, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            return new QueryParameter(ALL_ARGUMENTS_TABLE, false, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>預存程序參數</returns>
        protected override QueryParameter GetQueryParameter(string owner, string packageName, string routineName, ISqlGenerationHelper helper)
        {
            // A packaged subprogram is addressed as owner, package and routine, so the ALL_ views
            // are used with all three filters.
            var sqlText = GetSqlText(owner, packageName, routineName, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            return new QueryParameter(ALL_ARGUMENTS_TABLE, true, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <param name="cancellationToken">取消操作的通知</param>
        /// <returns>預存程序參數</returns>
        protected override async Task<QueryParameter> GetQueryParameterAsync(string owner, string packageName, string routineName, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            // Same query and result shape as the synchronous package overload, run through
            // SelectAsync.
            var sqlText = GetSqlText(owner, packageName, routineName, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            return new QueryParameter(ALL_ARGUMENTS_TABLE, true, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="package">套件所屬者</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>預存程序參數</returns>
        protected override QueryParameter GetQueryParameter(string packageName, string routineName, DynamicModel package, ISqlGenerationHelper helper)
        {
            // The arguments view name comes back from GetSqlText along with the SQL, so it always
            // matches the procedures view the query was built against.
            var (sqlText, tableName) = GetSqlText(packageName, routineName, package, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            return new QueryParameter(tableName, true, dynamicModels);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="package">套件所屬者</param>
        /// <param name="helper">資料庫語法</param>
        /// <param name="cancellationToken">取消操作的通知</param>
        /// <returns>預存程序參數</returns>
        protected override async Task<QueryParameter> GetQueryParameterAsync(string packageName, string routineName, DynamicModel package, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            // Asynchronous twin of the package-row overload; the USER_ or ALL_ choice is made
            // inside GetSqlText, not here.
            var (sqlText, tableName) = GetSqlText(packageName, routineName, package, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            return new QueryParameter(tableName, true, dynamicModels);
        }

        /// <summary>
        /// 取得查詢SQL字串
        /// </summary>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>查詢SQL字串</returns>
        private string GetSqlText(string routineName, ISqlGenerationHelper helper)
        {
            // The name has its delimiters removed by the helper, then each single quote is doubled
            // so it fits inside a SQL string literal: O'Brien becomes O''Brien.
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            // Comparing upper() on both sides makes the match case-insensitive, so "Get_Total"
            // finds GET_TOTAL.
            var parameter = $" procs.object_type = 'PROCEDURE' and upper(procs.object_name) = upper('{procedureName}')";
            // SQL_PROCEDURE takes the procedures view in slot {0} and the filter text in slot {1}.
            return string.Format(SQL_PROCEDURE, USER_PROCEDURES_TABLE, parameter);
        }

        /// <summary>
        /// 取得查詢SQL字串
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>查詢SQL字串</returns>
        private string GetSqlText(string owner, string packageName, string routineName, ISqlGenerationHelper helper)
        {
            // Packaged subprograms are listed under their package: object_type is PACKAGE,
            // object_name holds the package and procedure_name holds the subprogram, so all three
            // must match.
            var parameter = @" procs.object_type = 'PACKAGE' 
and upper(procs.owner) = upper('{0}') 
and upper(procs.object_name) = upper('{1}') 
and upper(procs.procedure_name) = upper('{2}')";
            // Owner, package and routine each get delimiter removal and quote doubling before
            // being placed into the {0}, {1} and {2} slots.
            var schema = EscapeLiteral(helper.RemoveDelimitIdentifier(owner));
            var packageNameText = EscapeLiteral(helper.RemoveDelimitIdentifier(packageName));
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            parameter = string.Format(parameter, schema, packageNameText, procedureName);
            // The filter is filled in first, then placed into SQL_PROCEDURE; the order matters
            // because the filter's own {0} to {2} slots would otherwise collide with the outer
            // template's slots.
            return string.Format(SQL_PROCEDURE, ALL_PROCEDURES_TABLE, parameter);
        }

        /// <summary>
        /// 取得查詢SQL字串
        /// </summary>
        /// <param name="owner">所有者</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>查詢SQL字串</returns>
        private string GetSqlText(string owner, string routineName, ISqlGenerationHelper helper)
        {
            // The owner is delimiter-stripped and quote-escaped the same way as the routine name
            // before both go into the filter.
            var schema = EscapeLiteral(helper.RemoveDelimitIdentifier(owner));
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            // object_type 'PROCEDURE' excludes functions and packages that share the same name.
            var parameter = @" procs.object_type = 'PROCEDURE'  
and upper(procs.owner) = upper('{0}')  
and upper(procs.object_name) = upper('{1}') ";
            // Slot {0} takes the schema and slot {1} the routine name.
            parameter = string.Format(parameter, schema, procedureName);
            // This filter has no procedure_name test, so it only finds standalone procedures, not
            // packaged ones.
            return string.Format(SQL_PROCEDURE, ALL_PROCEDURES_TABLE, parameter);
        }

        /// <summary>
        /// 取得查詢SQL字串
        /// </summary>
        /// <param name="packageName">套件名稱</param>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="package">套件所屬者</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>查詢SQL字串</returns>
        private (string sqlText, string tableName) GetSqlText(string packageName, string routineName, DynamicModel package, ISqlGenerationHelper helper)
        {
            // The first value of the package row is taken as its owner; ALL_ views are the default
            // and are kept whenever that value is not blank.
            var procedureTable = ALL_PROCEDURES_TABLE;
            var argumentTable = ALL_ARGUMENTS_TABLE;
            // A null, empty or whitespace owner switches both views to USER_, so the lookup stays
            // in the connected schema. An owner of HR keeps ALL_ views and adds an HR owner
            // filter; a blank owner gives USER_ views and no owner filter.
            if (string.IsNullOrWhiteSpace(package.GetValue<string>(0)))
            {
                // Procedures and arguments views are switched together so the returned arguments
                // view matches the queried one.
                procedureTable = USER_PROCEDURES_TABLE;
                argumentTable = USER_ARGUMENTS_TABLE;
            }
            // Routine and package names get the same delimiter removal and quote doubling as in
            // the other overloads.
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            var packageNameText = EscapeLiteral(helper.RemoveDelimitIdentifier(packageName));
            // With ALL_ views an owner filter limits matches to the package's own schema.
            var ownerFilter = procedureTable == ALL_PROCEDURES_TABLE
                ? $"and upper(procs.owner) = upper('{EscapeLiteral(package.GetValue<string>(0))}') "
                : string.Empty;
            // Each fragment begins or ends with a space, and the owner filter is either empty or
            // ends with one, so the concatenated keywords never run together.
            var parameter = $" procs.object_type = 'PACKAGE' " +
                            ownerFilter +
                            $"and upper(procs.object_name) = upper('{packageNameText}') " +
                            $"and upper(procs.procedure_name) = upper('{procedureName}') ";
            // The chosen arguments view is returned beside the SQL so the caller labels the rows
            // with the view that matches the query.
            return (string.Format(SQL_PROCEDURE, procedureTable, parameter), argumentTable);
        }

        /// <summary>
        /// 跳脫 SQL 字串常值中的單引號
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>跳脫後的值</returns>
        private static string? EscapeLiteral(string? value) => value?.Replace("'", "''");
    }
}
