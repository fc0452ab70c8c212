using Npgsql;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// Creates Npgsql-specific result sets, visitors and commands. Commands and readers of other
    /// providers fail the casts with InvalidCastException.
    /// </summary>
    internal class PostgreSqlAdoDbProvider : AdoDbProvider
    {
        public PostgreSqlAdoDbProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // Each result set gets its own PostgreSqlTypeMapper built from the context options,
            // not the SQL provider's mapper.
            return new PostgreSqlAdoDbResultSet<TModel>(
                new PostgreSqlAdoDbDataVisitor((NpgsqlCommand)command, (NpgsqlDataReader)reader, parameters, _dataContext.ContextOptions),
                new PostgreSqlTypeMapper(_dataContext.ContextOptions),
                _dataContext.ContextOptions.TrimSpaces);
        }

        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            return new PostgreSqlAdoDbDataVisitor((NpgsqlCommand)command, (NpgsqlDataReader)reader, parameters, _dataContext.ContextOptions);
        }

        /// <summary>
        /// The constructor takes addExceptionToTransaction before commandType, the reverse of this
        /// method's order.
        /// </summary>
        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            return new PostgreSqlAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }
    }

    /// <summary>
    /// The provider is built once, and every call returns that same instance.
    /// </summary>
    internal class PostgreSqlAdoDbProviderFactory : IAdoDbProviderFactory
    {
        private readonly PostgreSqlAdoDbProvider _adoDbProvider;

        public PostgreSqlAdoDbProviderFactory(DataContext dataContext)
        {
            _adoDbProvider = new PostgreSqlAdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }

    internal class PostgreSqlAdoDbResultSet<TModel> : AdoDbResultSet<TModel>
    {
        public PostgreSqlAdoDbResultSet(PostgreSqlAdoDbDataVisitor dataVisitor, PostgreSqlTypeMapper typeMapper, bool trimSpaces)
           : base(dataVisitor, typeMapper, trimSpaces)
        {
        }
    }

    internal class PostgreSqlAdoDbSqlProvider : AdoDbSqlProvider
    {
        public PostgreSqlAdoDbSqlProvider(IDataContextOptions options)
            : this(new PostgreSqlSqlGenerationHelper(options), new PostgreSqlTypeMapper(options))
        {
        }

        /// <summary>
        /// The private constructor lets one helper instance reach both the update generator and the
        /// statement factory.
        /// </summary>
        private PostgreSqlAdoDbSqlProvider(PostgreSqlSqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, new PostgreSqlUpdateSqlGenerator(sqlGenerationHelper), typeMapper)
        {
            // This is assigned after the base constructor has stored the helper and mapper, so the
            // factory shares those instances.
            SqlStatementFactory = new PostgreSqlSqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        /// <summary>
        /// Get-only, so it is set only in the constructor.
        /// </summary>
        public override ISqlStatementFactory SqlStatementFactory { get; }
    }

    /// <summary>
    /// The function and procedure parsers differ only in their base class; both tokenize with the
    /// PostgreSQL tokenizer.
    /// </summary>
    internal class PostgreSqlFunctionSyntaxParser : FunctionSyntaxParser
    {
        public PostgreSqlFunctionSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new PostgreSqlRoutineSyntaxTokenizer(sqlText, helper);
        }
    }

    internal class PostgreSqlProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public PostgreSqlProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new PostgreSqlRoutineSyntaxTokenizer(sqlText, helper);
        }
    }
}
