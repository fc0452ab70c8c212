namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server存储过程返回结果集列架构信息提供程序
    /// </summary>
    internal class SqlServerProcedureColumnSchemaProvider : ProcedureColumnSchemaProvider
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataContext">数据库处理上下文</param>
        public SqlServerProcedureColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {

        }
    }
}
