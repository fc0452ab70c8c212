/*
 * Checks the SQL builder, the syntax parser and the procedure-call tokenizers on their own, over a
 * minimal data context built from the library's base classes, so no database is involved. Rendered
 * SQL is whitespace-collapsed before it is compared, and UsedParameters is checked after
 * rendering. The nested types chain together: TestDataContext returns TestSqlProvider, whose
 * statement factory gives a builder parser with its own tokenizer and a select generator. The
 * tokenizer tests run each call through both tokenizer classes.
 */
using System.Data.Common;
using Xunit;

namespace RalmeLia.Data.Tests;

public class SqlBuilderTests
{
    [Fact]
    public void SelectWithJoinWhereParameterAndOrderBecomesSqlText()
    {
        var builder = SqlBuilder.Select("o.id")
            .From("orders", "o")
            .Join("customer", "c").On("o.customer_id", "c.id")
            .Where("c.name", SqlBuilder.Parameter<string>("name"))
            .OrderByAscending("o.id");

        // The test context renders double-quoted identifiers and @ parameters, and writes table
        // aliases with AS.
        var sql = builder.ToSqlString(new TestDataContext());

        Assert.Equal("SELECT \"o\".\"id\" FROM \"orders\" AS \"o\" JOIN \"customer\" AS \"c\" ON \"o\".\"customer_id\" = \"c\".\"id\" " +
            "WHERE (\"c\".\"name\" = @name) ORDER BY \"o\".\"id\" ASC",
            string.Join(" ", sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
        // The one parameter used in the WHERE is the only key.
        Assert.Equal(new[] { "name" }, builder.UsedParameters.Keys);
    }

    [Fact]
    public void ConditionBuiltApartJoinsTheQueryWithItsParameter()
    {
        // The condition keeps its own grouping: the parameter comparison is parenthesized inside
        // the OR, and the whole condition is parenthesized again as the query's WHERE.
        var condition = SqlBuilder.Where("t.a", SqlBinaryOperator.GreaterThan, SqlBuilder.Parameter<int>("x"))
            .OrWhere("t.b", "t.c");
        var builder = SqlBuilder.Select("t.a").From("t").Where(condition);

        var sql = builder.ToSqlString(new TestDataContext());

        Assert.Equal("SELECT \"t\".\"a\" FROM \"t\" WHERE ((\"t\".\"a\" > @x) OR \"t\".\"b\" = \"t\".\"c\")",
            string.Join(" ", sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
        Assert.Equal(new[] { "x" }, builder.UsedParameters.Keys);
    }

    [Fact]
    public void RemovedNamedConditionLeavesTheBuiltQuery()
    {
        var builder = SqlBuilder.Select("t.a");
        builder.From("t").Where("t.a", "t.b");
        builder.AsWhere().AndWhere(SqlBuilder.WhereRaw("t.c = 1", "c"));
        // The query is rendered once before the removal, so this checks that a named condition can
        // still be removed afterwards and that the next render leaves it out.
        builder.ToSqlString(new TestDataContext());

        builder.RemoveWhere("c");
        var sql = builder.ToSqlString(new TestDataContext());

        Assert.Equal("SELECT \"t\".\"a\" FROM \"t\" WHERE (\"t\".\"a\" = \"t\".\"b\")",
            string.Join(" ", sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
    }

    [Fact]
    public void HavingOverASubqueryTakesItsParameter()
    {
        var subquery = SqlBuilder.Select("max(u.n)");
        subquery.From("u").Where("u.k", SqlBuilder.Parameter<int>("k"));
        var builder = SqlBuilder.Select("t.a");
        builder.From("t").GroupBy("t.a");
        builder.Having("count(*)", SqlBinaryOperator.GreaterThan, subquery);

        // After rendering, k from the HAVING subquery is listed among the outer builder's
        // parameters.
        builder.ToSqlString(new TestDataContext());

        Assert.Equal(new[] { "k" }, builder.UsedParameters.Keys);
    }

    [Fact]
    public void StatementValuesBindByNameWhenNamedElseByPosition()
    {
        var parser = new SqlSyntaxParser(new TestHelper(), null);
        parser.Parse("select * from t where a = :a and b = :b", null);

        // Named values match by name whatever their order, so b=2 then a=1 still yields 1, 2;
        // plain values go by position.
        var named = ParamValue.ConvertParameters(new TestHelper(), parser.SqlParameters,
            new object[] { ParamValue.New("b", 2), ParamValue.New("a", 1) });
        var positional = ParamValue.ConvertParameters(new TestHelper(), parser.SqlParameters, new object[] { 1, 2 });

        Assert.Equal(new object[] { 1, 2 }, named.Select(p => p.Value));
        Assert.Equal(new object[] { 1, 2 }, positional.Select(p => p.Value));
        // The parsed parameters are named @a and @b, although the SQL writes them with a colon.
        Assert.Equal(new[] { "@a", "@b" }, named.Select(p => p.ParameterName));
        // A named value that matches no parameter throws an ArgumentException.
        Assert.Throws<ArgumentException>(() => ParamValue.ConvertParameters(new TestHelper(), parser.SqlParameters,
            new object[] { ParamValue.New("c", 3) }));
    }

    /// <summary>
    /// The smallest dialect over the part's own base classes: default quoting and '@' parameters,
    /// select statements only, and no connection.
    /// </summary>
    private class TestDataContext : DataContext
    {
        private readonly TestSqlProvider _sqlProvider = new();

        public TestDataContext() : base(new TestOptions())
        {
        }

        internal override IAdoDbSqlProvider AdoDbSqlProvider => _sqlProvider;
        /// <summary>
        /// The members a rendering test never reaches throw, so any test that did reach them would
        /// fail at once.
        /// </summary>
        internal override IAdoDbProviderFactory AdoDbProviderFactory => throw new NotSupportedException();
        internal override IAdoDbSchemaProvider AdoDbSchemaProvider => throw new NotSupportedException();
        internal override FunctionSyntaxParser PbFunctionSyntaxParser => throw new NotSupportedException();
        internal override ProcedureSyntaxParser PbProcedureSyntaxParser => throw new NotSupportedException();
        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser => throw new NotSupportedException();
        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString) => null;
        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection) => null;
    }

    private class TestOptions() : DataContextOptions(DatabaseType.PostgreSql);

    private class TestHelper : SqlGenerationHelper;

    private class TestSqlProvider() : AdoDbSqlProvider(new TestHelper(), null, null)
    {
        public override ISqlStatementFactory SqlStatementFactory => new TestStatementFactory(SqlGenerationHelper);
    }

    private class TestStatementFactory(ISqlGenerationHelper helper) : SqlStatementFactory(helper, null)
    {
        /// <summary>
        /// The statement type is ignored, so every statement type gets this parser and the select
        /// generator.
        /// </summary>
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType) => new TestQueryBuilderParser(this, _helper);
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType) => new TestSelectGenerator(this, _helper);
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType) => throw new NotSupportedException();
    }

    private class TestQueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : QueryBuilderParser(factory, helper, null)
    {
        /// <summary>
        /// ToList reads every token before the using declaration disposes the tokenizer, so the
        /// caller never enumerates a disposed tokenizer.
        /// </summary>
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new TestTokenizer(rawString, _helper);
            return tokenizer.ToList();
        }
    }

    private class TestTokenizer(string sqlText, ISqlGenerationHelper helper) : SqlTokenizer(sqlText, helper);

    private class TestSelectGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlSelectStatementGenerator(factory, helper, null);
}

public class RoutineSyntaxTokenizerTests
{
    private class TestHelper : SqlGenerationHelper;

    /// <summary>
    /// Both tokenizers read a call alike; the one to use is picked by routine.
    /// </summary>
    private static Func<IReadOnlyList<KeyValuePair<ParameterType, ParamValue>>> Tokenize(string sql, bool routine) => routine
        ? new RoutineSyntaxTokenizer(sql, new TestHelper()).GetProcedureParameters
        : new ProcedureSyntaxTokenizer(sql, new TestHelper()).GetProcedureParameters;

    /// <summary>
    /// Formats each parameter as its kind, then name=value, so an unnamed argument shows as "Value
    /// =it's".
    /// </summary>
    private static string[] Show(IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parameters)
        => parameters.Select(p => $"{p.Key} {p.Value.Name}={p.Value.Value}").ToArray();

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NamedParameterTokensBecomeParameters(bool routine)
    {
        // @a alone and @x = @b both become Parameter entries with no value, named a and x; @y = 1
        // becomes a Value holding 1.
        Assert.Equal(new[] { "Parameter a=", "Parameter x=", "Value y=1" }, Show(Tokenize("exec dbo.p @a, @x = @b, @y = 1", routine)()));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NamedRawArgumentKeepsItsNameOnASecondRead(bool routine)
    {
        // The delegate is called twice; the second read must still give the raw argument its name
        // a.
        var parameters = Tokenize("exec dbo.p @a = (select 1)", routine);
        parameters();

        Assert.Equal(new[] { "Raw a=(select 1)" }, Show(parameters()));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuotedArgumentKeepsItsDoubledQuote(bool routine)
    {
        // The doubled quote in 'it''s' is read back as one quote, and positional arguments have an
        // empty name.
        Assert.Equal(new[] { "Value =it's", "Value =2" }, Show(Tokenize("exec dbo.p 'it''s', 2", routine)()));
    }
}
