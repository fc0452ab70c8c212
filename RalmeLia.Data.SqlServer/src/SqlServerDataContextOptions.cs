/*
 * Sets SQL Server defaults on top of the SqlServer database type: the given connection string,
 * delimited identifiers, a batch limit of 2000 parameters, and NCharBind turned on. Callers may
 * override these afterwards.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SqlServer数据库上下文选项
    /// </summary>
    public class SqlServerDataContextOptions : DataContextOptions
    {
        /// <summary>
        /// SqlServerDataContextOptions构造函数
        /// </summary>
        /// <param name="connectionString">数据连接字符串</param>
        public SqlServerDataContextOptions(string connectionString)
            : base(DatabaseType.SqlServer)
        {
            ConnectionString = connectionString;
            DelimitIdentifier = true;   //使用数据标识符
            MaxParameterCountWhenBatchExecuting = 2000;
            NCharBind = true;
        }
    }
}
