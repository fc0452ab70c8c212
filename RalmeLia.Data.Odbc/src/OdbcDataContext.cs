using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// Data context on SQL Anywhere, or any ODBC data source, through ODBC in the SQL Anywhere
    /// dialect: named parameters are bound by position, procedures run through the ODBC call
    /// escape.
    /// </summary>
    public class OdbcSqlAnywhereDataContext : DataContext
    {
        public OdbcSqlAnywhereDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            // AdoDbSqlProvider must be built before PbCrudSqlSyntaxParser, which reads its
            // SqlGenerationHelper and TypeMapper.
            AdoDbProviderFactory = new OdbcAdoDbProviderFactory(this);
            AdoDbSqlProvider = new OdbcAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new OdbcAseAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new OdbcFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new OdbcProcedureSyntaxParser(this);
            PbCrudSqlSyntaxParser = new OdbcSqlAnywherePbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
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
            return new OdbcSqlAnywhereAdoDbConnection(connectionString, ContextOptions);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // Throws InvalidCastException unless the connection is an OdbcConnection.
            return new OdbcSqlAnywhereAdoDbConnection((OdbcConnection)dbConnection, ContextOptions);
        }
    }

    public class OdbcSqlAnywhereDataContextOptions : DataContextOptions
    {
        public OdbcSqlAnywhereDataContextOptions(string connectionString)
            : base(DatabaseType.SqlAnywhere)
        {
            // The base constructor sets the database type to SqlAnywhere.
            ConnectionString = connectionString;
        }
    }

    /// <summary>
    /// The earlier name of the SQL Anywhere ODBC context.
    /// </summary>
    [System.Obsolete("OdbcDataContext class is deprecated, please use OdbcSqlAnywhereDataContext class instead.")]
    public class OdbcDataContext : OdbcSqlAnywhereDataContext
    {
        public OdbcDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
        }
    }

    /// <summary>
    /// Options of the earlier OdbcDataContext; the database type stays Odbc.
    /// </summary>
    public class OdbcDataContextOptions : OdbcSqlAnywhereDataContextOptions
    {
        public OdbcDataContextOptions(string connectionString)
            : base(connectionString)
        {
            // Overwrites the SqlAnywhere type set by the base constructor. The connection string
            // handling stays the same.
            DatabaseType = DatabaseType.Odbc;
        }
    }

    /// <summary>
    /// The constraint admits only OdbcDataContext and its subclasses, not
    /// OdbcSqlAnywhereDataContext itself.
    /// </summary>
    public class OdbcDataContextOptions<TAdoDbContext> : OdbcDataContextOptions, IDataContextOptions<TAdoDbContext>
        where TAdoDbContext : OdbcDataContext
    {
        public OdbcDataContextOptions(string connectionString)
            : base(connectionString)
        {
        }
    }

    internal class OdbcAdoDbProvider : AdoDbProvider
    {
        public OdbcAdoDbProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // The casts throw unless the command and reader are the ODBC classes. Each result set
            // builds a new type mapper from the options.
            return new OdbcAdoDbResultSet<TModel>(
                new OdbcAseAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters, _dataContext.ContextOptions),
                new OdbcSqlAnywhereTypeMapper(_dataContext.ContextOptions),
                _dataContext.ContextOptions.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            return new OdbcAseAdoDbDataVisitor((OdbcCommand)command, (OdbcDataReader)reader, parameters, _dataContext.ContextOptions);
        }

        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            // The command constructor takes addExceptionToTransaction before commandType, the
            // reverse of this method's order.
            return new OdbcSqlAnywhereAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }
    }

    internal class OdbcAdoDbProviderFactory : IAdoDbProviderFactory
    {
        /// <summary>
        /// Created once per factory; every GetAdoDbProvider call returns this same instance.
        /// </summary>
        private readonly OdbcAdoDbProvider _adoDbProvider;

        public OdbcAdoDbProviderFactory(DataContext dataContext)
        {
            _adoDbProvider = new OdbcAdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }

    internal class OdbcAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public OdbcAdoDbResultSet(OdbcAseAdoDbDataVisitor dataVisitor, OdbcSqlAnywhereTypeMapper typeMapper, bool trimSpaces)
           : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }

    internal class OdbcAdoDbSqlProvider : AdoDbSqlProvider
    {
        public OdbcAdoDbSqlProvider(IDataContextOptions options)
            : this(new OdbcSqlAnywhereSqlGenerationHelper(options), new OdbcSqlAnywhereTypeMapper(options))
        {
        }

        /// <summary>
        /// The public constructor chains here so that one helper instance and one mapper instance
        /// are shared by the base and the update generator.
        /// </summary>
        private OdbcAdoDbSqlProvider(OdbcSqlAnywhereSqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, new OdbcSqlAnywhereUpdateSqlGenerator(sqlGenerationHelper, typeMapper), typeMapper)
        {
            SqlStatementFactory = new OdbcSqlAnywhereSqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }

    internal class OdbcFunctionSyntaxParser : FunctionSyntaxParser
    {
        public OdbcFunctionSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new OdbcSqlAnywhereRoutineSyntaxTokenizer(sqlText, helper);
        }
    }

    internal class OdbcProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public OdbcProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new OdbcSqlAnywhereRoutineSyntaxTokenizer(sqlText, helper);
        }
    }
}
