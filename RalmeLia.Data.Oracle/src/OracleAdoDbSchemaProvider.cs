namespace RalmeLia.Data.Oracle
{
    /// <summary>
    /// Oracle 架構提供器
    /// </summary>
    internal class OracleAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        /// <summary>
        /// 建構 Oracle 架構提供器
        /// </summary>
        /// <param name="dataContext">資料內容</param>
        public OracleAdoDbSchemaProvider(DataContext dataContext) : base(dataContext) { }

        /// <summary>
        /// 建立函式資料行架構提供器
        /// </summary>
        /// <returns>函式資料行架構提供器</returns>
        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider() => new OracleFunctionColumnSchemaProvider(_dataContext);

        /// <summary>
        /// 建立函式參數架構提供器
        /// </summary>
        /// <returns>函式參數架構提供器</returns>
        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider() => new OracleFunctionParameterSchemaProvider(_dataContext);

        /// <summary>
        /// 建立預存程序資料行架構提供器
        /// </summary>
        /// <returns>預存程序資料行架構提供器</returns>
        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider() => new OracleProcedureColumnSchemaProvider(_dataContext);

        /// <summary>
        /// 建立預存程序參數架構提供器
        /// </summary>
        /// <returns>預存程序參數架構提供器</returns>
        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider() => new OracleProcedureParameterSchemaProvider(_dataContext);

        /// <summary>
        /// 建立 SQL 語法資料行架構提供器
        /// </summary>
        /// <returns>SQL 語法資料行架構提供器</returns>
        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider() => new OracleSqlColumnSchemaProvider(_dataContext);
    }
}
