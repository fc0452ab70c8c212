namespace RalmeLia.Data.PostgreSql
{

    /// <summary>
    /// PostgreSql 数据库架构提供类
    /// </summary>
    internal class PostgreSqlAdoDbSchemaProvider : AdoDbSchemaProvider
    {
        /// <summary>
        /// 架构构造函数
        /// </summary>
        /// <param name="dataContext">数据库上下文实例</param>
        public PostgreSqlAdoDbSchemaProvider(DataContext dataContext)
            : base(dataContext) { }

        /// <summary>
        /// 创建函数列架构提供者
        /// </summary>
        /// <returns></returns>
        protected override FunctionColumnSchemaProvider CreateFunctionColumnSchemaProvider()
            => new PostgreSqlFunctionColumnSchemaProvider(_dataContext);

        /// <summary>
        /// 创建函数参数架构提供者
        /// </summary>
        /// <returns></returns>
        protected override RoutineParameterSchemaProvider CreateFunctionParameterSchemaProvider()
            => new PostgreSqlFunctionParameterSchemaProvider(_dataContext);

        /// <summary>
        /// 创建过程列架构提供者
        /// </summary>
        /// <returns></returns>
        protected override ProcedureColumnSchemaProvider CreateProcedureColumnSchemaProvider()
            => new PostgreSqlProcedureColumnSchemaProvider(_dataContext);

        /// <summary>
        /// 创建过程参数架构提供者
        /// </summary>
        /// <returns></returns>
        protected override RoutineParameterSchemaProvider CreateProcedureParameterSchemaProvider()
            => new PostgreSqlProcedureParameterSchemaProvider(_dataContext);

        /// <summary>
        /// 创建Sql列架构提供者
        /// </summary>
        /// <returns></returns>
        protected override SqlColumnSchemaProvider CreateSqlColumnSchemaProvider()
            => new PostgreSqlColumnSchemaProvider(_dataContext);
    }
}
