using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server函数返回结果集列架构信息提供程序
    /// </summary>
    internal class SqlServerFunctionColumnSchemaProvider : FunctionColumnSchemaProvider
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataContext">数据库处理上下文</param>
        public SqlServerFunctionColumnSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {

        }
    }
}
