using Microsoft.Data.SqlClient;
using RalmeLia.Data;
using System.Collections.Generic;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server 资料读取中介者
    /// </summary>
    public class SqlServerAdoDbDataVisitor : AdoDbDataVisitor
    {
        /// <summary>
        /// DataVisitor构造函数
        /// </summary>
        /// <param name="sqlCommand">SQL命令对象</param>
        /// <param name="sqlDataReader">SQL数据读取器</param>
        /// <param name="parameters">参数集合</param>
        /// <param name="contextOptions">数据上下文选项</param>
        public SqlServerAdoDbDataVisitor(SqlCommand sqlCommand, SqlDataReader sqlDataReader, IEnumerable<IAdoDbParameter> parameters, IDataContextOptions contextOptions)
            : base(sqlCommand, sqlDataReader, parameters, contextOptions)
        {
        }
    }
}
