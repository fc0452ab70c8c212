using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SqlServer数据库连接上下文选项
    /// </summary>
    /// <typeparam name="TAdoDbContext">数据库上下文类型</typeparam>
    public class SqlServerDataContextOptions<TAdoDbContext> : SqlServerDataContextOptions, IDataContextOptions<TAdoDbContext>
    {
        /// <summary>
        /// SqlServerDataContextOptions构造函数
        /// </summary>
        /// <param name="connectionString">数据连接字符串</param>
        public SqlServerDataContextOptions(string connectionString)
            : base(connectionString)
        {
        }
    }
}
