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

        var sql = builder.ToSqlString(new TestDataContext());

        Assert.Equal("SELECT \"o\".\"id\" FROM \"orders\" AS \"o\" JOIN \"customer\" AS \"c\" ON \"o\".\"customer_id\" = \"c\".\"id\" " +
            "WHERE (\"c\".\"name\" = @name) ORDER BY \"o\".\"id\" ASC",
            string.Join(" ", sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
        Assert.Equal(new[] { "name" }, builder.UsedParameters.Keys);
    }

    [Fact]
    public void ConditionBuiltApartJoinsTheQueryWithItsParameter()
    {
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

        builder.ToSqlString(new TestDataContext());

        Assert.Equal(new[] { "k" }, builder.UsedParameters.Keys);
    }

    [Fact]
    public void StatementValuesBindByNameWhenNamedElseByPosition()
    {
        var parser = new SqlSyntaxParser(new TestHelper(), null);
        parser.Parse("select * from t where a = :a and b = :b", null);

        var named = ParamValue.ConvertParameters(new TestHelper(), parser.SqlParameters,
            new object[] { ParamValue.New("b", 2), ParamValue.New("a", 1) });
        var positional = ParamValue.ConvertParameters(new TestHelper(), parser.SqlParameters, new object[] { 1, 2 });

        Assert.Equal(new object[] { 1, 2 }, named.Select(p => p.Value));
        Assert.Equal(new object[] { 1, 2 }, positional.Select(p => p.Value));
        Assert.Equal(new[] { "@a", "@b" }, named.Select(p => p.ParameterName));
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
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType) => new TestQueryBuilderParser(this, _helper);
        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType) => new TestSelectGenerator(this, _helper);
        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType) => throw new NotSupportedException();
    }

    private class TestQueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : QueryBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new TestTokenizer(rawString, _helper);
            return tokenizer.ToList();
        }
    }

    private class TestTokenizer(string sqlText, ISqlGenerationHelper helper) : SqlTokenizer(sqlText, helper);

    private class TestSelectGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlSelectStatementGenerator(factory, helper, null);
}

/// <summary>
/// Cloned builders and insert values, rendered by a dialect made of the part's own parsers and
/// generators with '@' parameters and no connection.
/// </summary>
public class SqlBuilderCloneTests
{
    private static string Sql(ISqlBuilderBase builder)
        => string.Join(" ", builder.ToSqlString(new CloneDataContext()).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

    private static ISqlBuilder Build(string kind)
    {
        var a = SqlBuilder.Parameter<int>("a");
        var b = SqlBuilder.Parameter<int>("b");
        switch (kind)
        {
            case "function": return new SqlFunctionBuilder().Function("fn", FunctionReturnType.Table, a);
            case "procedure": return new SqlProcedureBuilder().Procedure("insert_item", a);
            case "raw":
                var raw = new SqlRawBuilder("", true);
                raw.AddParameters(a);
                return raw.Raw("select t.a from t where t.b = " + raw.GetParameterPlacehold("a"));
            case "insert": return SqlBuilder.Insert("t").Column("a", a);
            case "update": return SqlBuilder.Update("t").Set("a", a).Where("b", b);
            case "delete": return SqlBuilder.Delete("t").Where("b", b);
            default: return SqlBuilder.Select("a").From("t").Where("b", b);
        }
    }

    /// <summary>
    /// The clone is rendered first, so it cannot rest on names its original's rendering gave.
    /// </summary>
    [Theory]
    [InlineData("function")]
    [InlineData("procedure")]
    [InlineData("raw")]
    [InlineData("insert")]
    [InlineData("update")]
    [InlineData("delete")]
    [InlineData("select")]
    public void CloneRendersAndBindsLikeItsOriginal(string kind)
    {
        var builder = Build(kind);
        var clone = builder.Clone();

        var cloneSql = Sql(clone);

        Assert.Equal(Sql(builder), cloneSql);
        Assert.Equal(builder.UsedParameters.Keys, clone.UsedParameters.Keys);
    }

    [Fact]
    public void InsertColumnFromASubqueryTakesItsValue()
    {
        var subquery = SqlBuilder.Select("u.b");
        subquery.From("u");
        var insert = (SqlInsertBuilder)SqlBuilder.Insert("t").Column("a", SqlBuilder.Parameter<int>("a"));
        ((InsertBuildStatement)insert.Statement).Columns.Add(
            new ColumnElement("b", null, ((SqlBuilderBase)subquery).Statement, SqlRightType.Statement));

        Assert.Equal("INSERT INTO t(\"a\", \"b\") VALUES(@a, (SELECT \"u\".\"b\" FROM \"u\"))", Sql(insert));
    }

    private static List<SqlToken> Tokens(string sqlText, ISqlGenerationHelper helper)
    {
        using ISqlTokenizer tokenizer = new CloneTokenizer(sqlText, helper);
        return tokenizer.ToList();
    }

    private class CloneDataContext : DataContext
    {
        private readonly CloneSqlProvider _sqlProvider = new();

        public CloneDataContext() : base(new CloneOptions())
        {
        }

        internal override IAdoDbSqlProvider AdoDbSqlProvider => _sqlProvider;
        internal override IAdoDbProviderFactory AdoDbProviderFactory => throw new NotSupportedException();
        internal override IAdoDbSchemaProvider AdoDbSchemaProvider => throw new NotSupportedException();
        internal override FunctionSyntaxParser PbFunctionSyntaxParser => throw new NotSupportedException();
        internal override ProcedureSyntaxParser PbProcedureSyntaxParser => throw new NotSupportedException();
        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser => throw new NotSupportedException();
        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString) => null;
        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection) => null;
    }

    private class CloneOptions() : DataContextOptions(DatabaseType.PostgreSql);

    private class CloneHelper : SqlGenerationHelper;

    private class CloneSqlProvider() : AdoDbSqlProvider(new CloneHelper(), null, null)
    {
        public override ISqlStatementFactory SqlStatementFactory => new CloneStatementFactory(SqlGenerationHelper);
    }

    private class CloneStatementFactory(ISqlGenerationHelper helper) : SqlStatementFactory(helper, null)
    {
        public override ISqlBuilderParser GetBuilderParser(SqlStatementType statementType) => statementType switch
        {
            SqlStatementType.Insert => new InsertParser(this, _helper),
            SqlStatementType.Update => new UpdateParser(this, _helper),
            SqlStatementType.Delete => new DeleteParser(this, _helper),
            SqlStatementType.Select => new QueryParser(this, _helper),
            SqlStatementType.Procedure => new ProcedureParser(this, _helper),
            SqlStatementType.Function => new FunctionParser(this, _helper),
            _ => new RawParser(this, _helper),
        };

        public override ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType) => statementType switch
        {
            SqlStatementType.Insert => new InsertGenerator(this, _helper),
            SqlStatementType.Update => new UpdateGenerator(this, _helper),
            SqlStatementType.Delete => new DeleteGenerator(this, _helper),
            SqlStatementType.Select => new SelectGenerator(this, _helper),
            SqlStatementType.Procedure => new ProcedureGenerator(this, _helper),
            SqlStatementType.Function => new FunctionGenerator(this, _helper),
            _ => new RawGenerator(this, _helper),
        };

        public override ISqlStatementParser GetSqlParser(SqlStatementType statementType) => statementType switch
        {
            SqlStatementType.Procedure => new ProcedureStatementParser(this, _helper),
            SqlStatementType.Function => new FunctionStatementParser(this, _helper),
            SqlStatementType.SqlRaw => new RawStatementParser(this, _helper),
            _ => throw new NotSupportedException(),
        };
    }

    private class CloneTokenizer(string sqlText, ISqlGenerationHelper helper) : SqlTokenizer(sqlText, helper);

    private class InsertParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : InsertBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class UpdateParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : UpdateBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class DeleteParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : DeleteBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class QueryParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : QueryBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class ProcedureParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : ProcedureBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class FunctionParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : FunctionBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class RawParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : RawBuilderParser(factory, helper, null)
    {
        protected override IEnumerable<SqlToken> ParseTokens(string rawString) => Tokens(rawString, _helper);
    }

    private class InsertGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlInsertStatementGenerator(factory, helper, null);

    private class UpdateGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlUpdateStatementGenerator(factory, helper, null);

    private class DeleteGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlDeleteStatementGenerator(factory, helper, null);

    private class SelectGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlSelectStatementGenerator(factory, helper, null);

    private class ProcedureGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlProcedureStatementGenerator(factory, helper, null);

    private class FunctionGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlFunctionStatementGenerator(factory, helper, null);

    private class RawGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlRawStatementGenerator(factory, helper, null);

    private class RawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlRawStatementParser(factory, helper)
    {
        public override SqlStatement Parse(string sqlText)
        {
            using var tokenizer = new CloneTokenizer(sqlText, _helper);
            return ParseStatement(tokenizer, false);
        }
    }

    private class ProcedureStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlProcedureStatementParser(factory, helper)
    {
        public override SqlStatement Parse(string sqlText)
        {
            using var tokenizer = new CloneTokenizer(sqlText, _helper);
            return ParseStatement(tokenizer, false);
        }
    }

    private class FunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlFunctionStatementParser(factory, helper)
    {
        public override SqlStatement Parse(string sqlText) => Parse(sqlText, FunctionReturnType.Scalar);

        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            using var tokenizer = new CloneTokenizer(sqlText, _helper);
            return ParseStatement(tokenizer, false, returnType);
        }
    }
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

    private static string[] Show(IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> parameters)
        => parameters.Select(p => $"{p.Key} {p.Value.Name}={p.Value.Value}").ToArray();

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NamedParameterTokensBecomeParameters(bool routine)
    {
        Assert.Equal(new[] { "Parameter a=", "Parameter x=", "Value y=1" }, Show(Tokenize("exec dbo.p @a, @x = @b, @y = 1", routine)()));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NamedRawArgumentKeepsItsNameOnASecondRead(bool routine)
    {
        var parameters = Tokenize("exec dbo.p @a = (select 1)", routine);
        parameters();

        Assert.Equal(new[] { "Raw a=(select 1)" }, Show(parameters()));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuotedArgumentKeepsItsDoubledQuote(bool routine)
    {
        Assert.Equal(new[] { "Value =it's", "Value =2" }, Show(Tokenize("exec dbo.p 'it''s', 2", routine)()));
    }
}
