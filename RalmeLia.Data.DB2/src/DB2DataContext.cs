using IBM.Data.Db2;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// Data context on a DB2 database through the IBM Db2 driver.
    /// </summary>
    public class DB2DataContext : DataContext
    {
        public DB2DataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            // Providers are get-only overrides, so they can be assigned only here in the
            // constructor.
            AdoDbProviderFactory = new DB2AdoDbProviderFactory(this);
            AdoDbSqlProvider = new DB2AdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new DB2AdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new DB2FunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new DB2ProcedureSyntaxParser(this);
            // This reads AdoDbSqlProvider, so it must stay after that assignment; placed earlier
            // it would hit a null.
            PbCrudSqlSyntaxParser = new DB2PbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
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
            return new DB2AdoDbConnection(connectionString);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // The cast throws InvalidCastException for a connection that is not a DB2Connection.
            return new DB2AdoDbConnection((DB2Connection)dbConnection);
        }
    }

    public class DB2DataContextOptions : DataContextOptions
    {
        public DB2DataContextOptions(string connectionString)
            : base(DatabaseType.DB2)
        {
            ConnectionString = connectionString;
        }
    }

    /// <summary>
    /// Options of an Informix database reached through the Db2 driver.
    /// </summary>
    public class InformixDataContextOptions : DataContextOptions
    {
        public InformixDataContextOptions(string connectionString)
            : base(DatabaseType.Informix)
        {
            ConnectionString = connectionString;
        }
    }

    /// <summary>
    /// Generic form needed where IDataContextOptions&lt;TContext&gt; is required, as in
    /// AddDataContext and the UseInformix extensions.
    /// </summary>
    public class InformixDataContextOptions<TAdoDbContext> : InformixDataContextOptions, IDataContextOptions<TAdoDbContext>
    {
        public InformixDataContextOptions(string connectionString)
            : base(connectionString)
        {
        }
    }

    /// <summary>
    /// Creates DB2 result sets, visitors and commands. The casts to DB2Command and DB2DataReader
    /// throw for objects of another provider.
    /// </summary>
    internal class DB2AdoDbProvider : AdoDbProvider
    {
        public DB2AdoDbProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // Each result set gets its own DB2TypeMapper built from the context options.
            return new DB2AdoDbResultSet<TModel>(
                new DB2AdoDbDataVisitor((DB2Command)command, (DB2DataReader)reader, parameters, _dataContext.ContextOptions),
                new DB2TypeMapper(_dataContext.ContextOptions),
                _dataContext.ContextOptions.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            return new DB2AdoDbDataVisitor((DB2Command)command, (DB2DataReader)reader, parameters, _dataContext.ContextOptions);
        }

        /// <summary>
        /// DB2AdoDbCommand takes addExceptionToTransaction before commandType, so the arguments are
        /// reordered here.
        /// </summary>
        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            return new DB2AdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }
    }

    /// <summary>
    /// One provider per context, and every call returns that same instance.
    /// </summary>
    internal class DB2AdoDbProviderFactory : IAdoDbProviderFactory
    {
        private readonly DB2AdoDbProvider _adoDbProvider;

        public DB2AdoDbProviderFactory(DataContext dataContext)
        {
            _adoDbProvider = new DB2AdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }

    internal class DB2AdoDbSqlProvider : AdoDbSqlProvider
    {
        /// <summary>
        /// The same DB2SqlGenerationHelper instance goes to the base and to the update generator.
        /// </summary>
        public DB2AdoDbSqlProvider(IDataContextOptions options)
            : this(new DB2SqlGenerationHelper(options), new DB2TypeMapper(options))
        {
        }

        private DB2AdoDbSqlProvider(DB2SqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, new DB2UpdateSqlGenerator(sqlGenerationHelper), typeMapper)
        {
            // Assigned only after the base constructor has run, so base code that reads this
            // override during construction sees null.
            SqlStatementFactory = new DB2SqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }

    internal class DB2AdoDbCommand : AdoDbCommand
    {
        public DB2AdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, bool addExceptionToTransaction, CommandType commandType = CommandType.Text)
            : base(sqlText, parameters, addExceptionToTransaction, commandType)
        {
        }

        /// <summary>
        /// The SQLCODE of the first error, e.g. -204 for an unknown object.
        /// </summary>
        protected override int GetSqlDbCode(System.Exception innerException)
        {
            if (innerException is DB2Exception db2Exception && db2Exception.Errors.Count > 0)
            {
                return db2Exception.Errors[0].NativeError;
            }

            // -1 for anything other than a DB2Exception with at least one error.
            return -1;
        }
    }

    public class DB2AdoDbConnection : AdoDbConnection
    {
        public DB2AdoDbConnection(string connectionString)
            : base(connectionString)
        {
        }

        public DB2AdoDbConnection(DB2Connection connection)
            : base(connection)
        {
        }

        protected override DbConnection CreateDbConnection()
        {
            return new DB2Connection(ConnectionString);
        }
    }
}
