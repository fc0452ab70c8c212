/*
 * Assembles the SQL Server SQL provider. The public constructor builds a generation helper and a
 * type mapper from the options, and the private one shares that single helper with the update
 * generator and the statement factory.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// 数据库命令提供程序
    /// </summary>
    internal class SqlServerAdoDbSqlProvider : AdoDbSqlProvider
    {
        /// <summary>
        /// 创建SqlServerAdoDbSqlProvider对象
        /// </summary>
        /// <param name="options">数据上下文选项</param>
        public SqlServerAdoDbSqlProvider(IDataContextOptions options)
            : this(new SqlServerSqlGenerationHelper(options), new SqlServerTypeMapper(options))
        {
        }

        private SqlServerAdoDbSqlProvider(SqlServerSqlGenerationHelper sqlServerSqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlServerSqlGenerationHelper, new SqlServerUpdateSqlGenerator(sqlServerSqlGenerationHelper), typeMapper)
        {
            // Set in the body because it reads SqlGenerationHelper and TypeMapper as held by the
            // base after base(...) has run.
            SqlStatementFactory = new SqlServerSqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        /// <summary>
        /// Sql语句对象工厂类
        /// </summary>
        public override ISqlStatementFactory SqlStatementFactory { get; }
    }
}
