namespace RalmeLia.Data.Oracle
{
    /// <summary>
    /// Oracle 函式參數架構提供器
    /// </summary>
    internal class OracleFunctionParameterSchemaProvider : OracleRoutineParameterSchemaProvider
    {
        /// <summary>
        /// 構造是否解析為預存程序參數
        /// </summary>
        protected override bool IsParseProcedure => false;

        /// <summary>
        /// 構造忽略未命名參數
        /// </summary>
        protected override bool IgnoreUnnamedParameter => false;

        /// <summary>
        /// 建構 Oracle 函式參數架構提供器
        /// </summary>
        /// <param name="dataContext">資料內容</param>
        public OracleFunctionParameterSchemaProvider(DataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// 建立函式參數架構
        /// </summary>
        /// <param name="name">參數名稱</param>
        /// <param name="adoDbParameters">所有ado.net參數集合</param>
        /// <param name="dbParameters">原資料行集合</param>
        /// <returns>預存程序參數架構</returns>
        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            // A parameter mapped to ICursor means the function hands back a cursor, which is
            // enough on its own to treat the result as a table.
            var adoDbParameter = adoDbParameters.Any(m => m.ClrType == typeof(ICursor));
            // Otherwise a table return is recognised from the catalog: an unnamed OUT argument of
            // datatype TABLE is the function's return slot. All three tests must hold, since named
            // OUT arguments or other return types leave the function as Scalar.
            var returnType = adoDbParameter || dbParameters.Any(m => "table".Equals(m.GetValue<string>("parameter_datatype"), StringComparison.OrdinalIgnoreCase)
                                                                                && "out".Equals(m.GetValue<string>("parameter_mode"), StringComparison.OrdinalIgnoreCase)
                                                                                && string.IsNullOrWhiteSpace(m.GetValue<string>("parameter_name"))) ? FunctionReturnType.Table : FunctionReturnType.Scalar;
            // The return type is carried on the schema so callers know whether to read rows or
            // just execute.
            return new ProcedureSchema(name, adoDbParameters, returnType);
        }

        /// <summary>
        /// 取得預存程序參數
        /// </summary>
        /// <param name="routineName">預存程序名稱</param>
        /// <param name="helper">資料庫語法</param>
        /// <returns>預存程序參數</returns>
        protected override QueryParameter GetQueryParameter(string routineName, ISqlGenerationHelper helper)
        {
            // Without an owner the search is limited to the current user's own catalog views.
            var sqlText = GetSqlText(routineName, helper);
            // Each returned row describes one argument of the function as a dynamic model.
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            // The flag is false because a standalone function has no package qualifier on its
            // arguments.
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
            // Same lookup as the synchronous overload, limited to the current user's views.
            var sqlText = GetSqlText(routineName, helper);
            // The empty array means the query carries no bind parameters; all values are already
            // inlined as escaped literals.
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            // Standalone function, so the package flag stays false.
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
            // With an explicit owner the ALL_ views are used, since the routine may belong to
            // another schema.
            var sqlText = GetSqlText(owner, routineName, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            // Arguments are read from the ALL_ table to match the ALL_ procedure view used in the
            // query.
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
            // Same owner-qualified lookup as the synchronous overload.
            var sqlText = GetSqlText(owner, routineName, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            // The ALL_ argument table pairs with the ALL_ procedure view queried above.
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
            // Packaged function in a named schema, so the ALL_ views are searched.
            var sqlText = GetSqlText(owner, packageName, routineName, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            // The flag is true because the function lives inside a package.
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
            // Same packaged lookup as the synchronous overload.
            var sqlText = GetSqlText(owner, packageName, routineName, helper);
            var dynamicModels = await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sqlText, [], cancellationToken);
            // Packaged routine, so the flag is true.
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
            // The table name comes back with the SQL so the argument view always matches the
            // procedure view that was chosen.
            var (sqlText, tableName) = GetSqlText(packageName, routineName, package, helper);
            var dynamicModels = _dataContext.SqlExecutor.Select<DynamicModel>(sqlText);
            // Packaged routine, so the flag is true.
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
            // Same choice of views as the synchronous overload, decided by the package row.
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
            // Delimiters are stripped before escaping so the comparison is made against the bare
            // name; quotes are doubled to keep the literal intact.
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            // Both sides are upper-cased, so the match ignores case. For example, "MyFunc" finds
            // MYFUNC.
            var parameter = $" procs.object_type = 'FUNCTION' and upper(procs.object_name) = upper('{procedureName}')";
            // Placeholder {0} takes the view name and {1} takes the filter.
            return string.Format(SQL_PROCEDURE, USER_PROCEDURES_TABLE, parameter);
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
            // Positional placeholders are filled by the string.Format call below, after escaping.
            var parameter = @" procs.object_type = 'FUNCTION'  
and upper(procs.owner) = upper('{0}')  
and upper(procs.object_name) = upper('{1}') ";
            var schema = EscapeLiteral(helper.RemoveDelimitIdentifier(owner));
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            // Values are escaped before they are formatted in, so a quote in a name cannot end the
            // literal.
            parameter = string.Format(parameter, schema, procedureName);
            return string.Format(SQL_PROCEDURE, ALL_PROCEDURES_TABLE, parameter);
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
            // For a packaged routine the catalog row is the PACKAGE object; the routine itself is
            // matched on procedure_name.
            var parameter = @" procs.object_type = 'PACKAGE'
and upper(procs.owner) = upper('{0}') 
and upper(procs.object_name) = upper('{1}') 
and upper(procs.procedure_name) = upper('{2}')";
            var schema = EscapeLiteral(helper.RemoveDelimitIdentifier(owner));
            var packageNameText = EscapeLiteral(helper.RemoveDelimitIdentifier(packageName));
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            // The order of the arguments must follow {0} owner, {1} package, {2} routine.
            parameter = string.Format(parameter, schema, packageNameText, procedureName);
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
            // By default the ALL_ views are used, so packages in other schemas can be found.
            var procedureTable = ALL_PROCEDURES_TABLE;
            var argumentTable = ALL_ARGUMENTS_TABLE;
            // A null package row keeps the ALL_ views. A package row with an empty first value
            // switches to the current user's views.
            if (package is not null && string.IsNullOrWhiteSpace(package.GetValue<string>(0)))
            {
                procedureTable = USER_PROCEDURES_TABLE;
                argumentTable = USER_ARGUMENTS_TABLE;
            }
            var procedureName = EscapeLiteral(helper.RemoveDelimitIdentifier(routineName));
            var packageNameText = EscapeLiteral(helper.RemoveDelimitIdentifier(packageName));
            // An owner filter is added only when the package row names an owner; without one,
            // every schema's package of that name matches in the ALL_ views.
            var parameter = $" procs.object_type = 'PACKAGE' " +
                            $"and upper(procs.object_name) = upper('{packageNameText}') " +
                            $"and upper(procs.procedure_name) = upper('{procedureName}')";
            var ownerText = package is null ? null : EscapeLiteral(package.GetValue<string>(0));
            if (!string.IsNullOrWhiteSpace(ownerText))
                parameter += $" and upper(procs.owner) = upper('{ownerText}')";
            // The view name fills {0} and the filter fills {1}.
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
