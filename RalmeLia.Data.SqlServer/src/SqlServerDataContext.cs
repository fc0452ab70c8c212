/*
 * Connects a DataContext to SQL Server by creating its provider factory, SQL provider, schema
 * provider and three syntax parsers in each constructor. One constructor takes options. The other
 * wraps an existing SqlConnection with new SQL Server options whose connection string is empty.
 * Connections are created as SqlServerAdoDbConnection objects, from either a connection string or
 * an existing connection, and both get the context's options.
 */
using Microsoft.Data.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server数据库处理上下文
    /// </summary>
    public class SqlServerDataContext : DataContext
    {
        /// <summary>
        /// SqlServerDataContext构造函数
        /// </summary>
        /// <param name="dataContextOptions">数据库上下文选项</param>
        public SqlServerDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            // The factory, the schema provider and both routine parsers receive this context
            // before the constructor has finished.
            AdoDbProviderFactory = new SqlServerAdoDbProviderFactory(this);
            AdoDbSqlProvider = new SqlServerAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new SqlServerAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new SqlServerFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new SqlServerProcedureSyntaxParser(this);
            // Must stay after the AdoDbSqlProvider assignment, because it reads that provider's
            // SqlGenerationHelper and TypeMapper and would otherwise dereference a null provider.
            PbCrudSqlSyntaxParser = new SqlServerPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, ContextOptions);
        }

        /// <summary>
        /// SqlServerDataContext构造函数
        /// </summary>
        /// <param name="dbConnection">Sql server连接对象</param>
        public SqlServerDataContext(SqlConnection dbConnection)
            :base(dbConnection, new SqlServerDataContextOptions(string.Empty))
        {
            // Same sequence as the options constructor; a collaborator added to one constructor
            // has to be added to the other as well.
            AdoDbProviderFactory = new SqlServerAdoDbProviderFactory(this);
            // The options passed to the base were built with string.Empty, so they carry the SQL
            // Server defaults but no connection string.
            AdoDbSqlProvider = new SqlServerAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new SqlServerAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new SqlServerFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new SqlServerProcedureSyntaxParser(this);
            PbCrudSqlSyntaxParser = new SqlServerPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, ContextOptions);
        }

        /// <summary>
        /// IAdoDbProviderFactory 对象
        /// </summary>
        internal override IAdoDbProviderFactory AdoDbProviderFactory { get; }

        /// <summary>
        /// IAdoDbSchemaProvider 对象
        /// </summary>
        internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

        /// <summary>
        /// IAdoDbSqlProvider 对象
        /// </summary>
        internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }

        /// <summary>
        /// SQL Server Function 语法解析
        /// </summary>
        internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }

        /// <summary>
        /// SQL Server Procedure 语法解析
        /// </summary>
        internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

        /// <summary>
        /// SQL Server PB Crud Sql 语法解析
        /// </summary>
        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

        /// <summary>
        /// 创建一个IAdoDbConnection连接对象
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        /// <returns></returns>
        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
        {
            return new SqlServerAdoDbConnection(connectionString, _dataContextOptions);
        }

        /// <summary>
        /// 创建一个IAdoDbConnection连接对象
        /// </summary>
        /// <param name="dbConnection">连接对象</param>
        /// <returns></returns>
        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // The cast throws InvalidCastException for a DbConnection that is not a SqlConnection.
            return new SqlServerAdoDbConnection((SqlConnection)dbConnection, _dataContextOptions);
        }
    }
}
