using MySql.Data.MySqlClient;
using System.Data.Common;

namespace RalmeLia.Data.MySql
{
    /// <summary>
    /// Data context on a MySQL or MariaDB database through MySql.Data.
    /// </summary>
    public class MySqlDataContext : DataContext
    {
        /// <summary>
        /// The factory, schema provider and routine parsers receive this mid-construction. Any
        /// property assigned below it is still null if they read it then.
        /// </summary>
        public MySqlDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            // The SQL provider must be created before the CRUD parser, which takes its generation
            // helper and type mapper.
            AdoDbProviderFactory = new MySqlAdoDbProviderFactory(this);
            AdoDbSqlProvider = new MySqlAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new MySqlAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new MySqlFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new MySqlProcedureSyntaxParser(this);
            PbCrudSqlSyntaxParser = new MySqlPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, ContextOptions);
        }

        internal override IAdoDbProviderFactory AdoDbProviderFactory { get; }

        internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

        internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }

        internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }

        internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
        {
            return new MySqlAdoDbConnection(connectionString);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // Throws InvalidCastException unless the connection is a MySqlConnection.
            return new MySqlAdoDbConnection((MySqlConnection)dbConnection);
        }
    }

    /// <summary>
    /// Options of a MySQL data context.
    /// </summary>
    public class MySqlDataContextOptions : DataContextOptions
    {
        /// <summary>
        /// The database type is fixed to MySql, and the connection string is stored as given.
        /// </summary>
        public MySqlDataContextOptions(string connectionString)
            : base(DatabaseType.MySql)
        {
            ConnectionString = connectionString;
        }
    }

}
