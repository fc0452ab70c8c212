/*
 * Renders SQL through the offline providers' data contexts, whose connection strings point nowhere
 * because nothing is executed. Open maps a provider key to its context. OneLine collapses every
 * whitespace run to one blank, so the expected strings can ignore the generators' line breaks and
 * indents. ModelSql drives the model-save pipeline by hand, from a snapshot-tracked stateful model
 * to the command builder whose BuiltSql is compared. The paging-with-filter and builder-clone
 * cases sit in their own classes, and both render without a connection.
 */
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Client;
using RalmeLia.Data;
using RalmeLia.Data.DB2;
using RalmeLia.Data.Informix;
using RalmeLia.Data.Odbc;
using RalmeLia.Data.Oracle;
using RalmeLia.Data.SqlServer;
using Xunit;

namespace RalmeLia.Data.Providers.Tests;

/// <summary>
/// The providers without a server here: the SQL their own generation gives and their type
/// mappings. The contexts never open a connection.
/// </summary>
public class OfflineProviderTests
{
    /// <summary>
    /// Any key not listed, such as "informix", gets the Informix context; the options only have to
    /// accept these connection strings, since nothing here opens a connection successfully.
    /// </summary>
    private static DataContext Open(string provider) => provider switch
    {
        "sqlserver" => new SqlServerDataContext(new SqlServerDataContextOptions("Server=none")),
        "oracle" => new OracleDataContext(new OracleDataContextOptions("Data Source=none")),
        "db2" => new DB2DataContext(new DB2DataContextOptions("Server=none")),
        "odbc-ase" => new OdbcAseDataContext(new OdbcAseDataContextOptions("Driver=none")),
        "odbc-hana" => new OdbcHanaDataContext(new OdbcHanaDataContextOptions("Driver=none")),
        _ => new InformixDataContext(new InformixDataContextOptions("Server=none")),
    };

    /// <summary>
    /// Splitting on a null separator array splits on any whitespace, and RemoveEmptyEntries drops
    /// the empty pieces between runs, so "a \n  b" becomes "a b".
    /// </summary>
    private static string OneLine(string sql)
        => string.Join(" ", sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

    /// <summary>
    /// The model's save SQL as the provider builds it for the given state; an update changes
    /// Name after the snapshot.
    /// </summary>
    private static string ModelSql(DataContext context, ProvItem item, ModelState state)
    {
        var type = typeof(ProvItem);
        var meta = ModelMetaManager.GetModelMeta(type);
        // The stateful model is created before the Modified change below, so its snapshot holds
        // the original Name; changing Name afterwards makes Name the only changed column.
        var stateful = PocoStatefulModelFactory.Create(type, CompositeModelAccessorFactory.Create(type), item, state, ChangeTrackingStrategy.Snapshot);
        if (state == ModelState.Modified)
        {
            item.Name = "changed";
        }
        var updatable = new UpdatableModel(meta, ChangeTrackingStrategy.Snapshot, meta.UpdateWhereStrategy, stateful, true);
        // ParameterNameGenerator("p") numbers the value parameters p0, p1 and so on. The key's
        // original-value parameter shows as po1 in the expected update, after p0, so one counter
        // runs across both.
        var info = new ModelUpdateInfo(meta.MappedTable, meta.MappedSchema, updatable, new ParameterNameGenerator("p").GenerateNext, false);
        var builder = new ModelCommandBuilder(context);
        builder.BuildCommand(info);
        return OneLine(builder.BuiltSql);
    }

    /// <summary>
    /// Page(3, 10) asks for the third page of ten rows: skip 20, take 10. SQL Server writes TOP(10)
    /// over row numbers above 20, Oracle row numbers 21 to 30 over the ordered inner select, DB2
    /// LIMIT 10 OFFSET 20, and Informix SKIP 20 FIRST 10.
    /// </summary>
    [Theory]
    [InlineData("sqlserver", "SELECT TOP(10) [id] FROM(SELECT [id], ROW_NUMBER() OVER( ORDER BY [id] ASC) AS __P_P_H_S__ROW_NUMBER__P_P_H_E__ FROM [prov_item] WHERE ([id] = @id)) AS __TABLE_NAME__ WHERE __P_P_H_S__ROW_NUMBER__P_P_H_E__ > 20 ORDER BY __P_P_H_S__ROW_NUMBER__P_P_H_E__")]
    [InlineData("oracle", "SELECT id FROM(SELECT id, ROW_NUMBER() OVER( ORDER BY 1) AS P_P_H_S_ROW_NUMBER_P_P_H_E FROM(SELECT id FROM prov_item WHERE (id = :id) ORDER BY id ASC) ) P_P_H_S_TABLE_ALIAS_P_P_H_E WHERE( P_P_H_S_ROW_NUMBER_P_P_H_E >= 21 AND P_P_H_S_ROW_NUMBER_P_P_H_E <= 30)")]
    [InlineData("db2", "SELECT id FROM prov_item WHERE (id = @id) ORDER BY id ASC LIMIT 10 OFFSET 20")]
    [InlineData("informix", "SELECT SKIP 20 FIRST 10 id FROM prov_item WHERE (id = @id) ORDER BY id ASC")]
    public void SelectWithPagingAndParameter(string provider, string expected)
    {
        using var context = Open(provider);
        var query = SqlBuilder.Select("id");
        // The parameter keeps the dialect's prefix: @id on most providers here, :id on Oracle.
        query.From("prov_item").Where("id", SqlBuilder.Parameter<int>("id")).OrderByAscending("id");
        query.Page(3, 10);

        Assert.Equal(expected, OneLine(query.ToSqlString(context)));
    }

    /// <summary>
    /// A Top(-1) after Page keeps the offset without a limit.
    /// </summary>
    [Theory]
    [InlineData("odbc-ase", "SELECT id FROM(SELECT id, ROW_NUMBER() OVER( ORDER BY id ASC) AS __P_P_H_S__ROW_NUMBER__P_P_H_E__ FROM prov_item) AS __TABLE_NAME__ WHERE __P_P_H_S__ROW_NUMBER__P_P_H_E__ > 20")]
    [InlineData("odbc-hana", "SELECT \"id\" FROM(SELECT \"id\", ROW_NUMBER() OVER( ORDER BY \"id\" ASC) AS __P_P_H_S__ROW_NUMBER__P_P_H_E__ FROM \"prov_item\") AS __TABLE_NAME__ WHERE __P_P_H_S__ROW_NUMBER__P_P_H_E__ > 20")]
    [InlineData("oracle", "SELECT id FROM(SELECT id, ROW_NUMBER() OVER( ORDER BY 1) AS P_P_H_S_ROW_NUMBER_P_P_H_E FROM(SELECT id FROM prov_item ORDER BY id ASC) ) P_P_H_S_TABLE_ALIAS_P_P_H_E WHERE( P_P_H_S_ROW_NUMBER_P_P_H_E >= 21)")]
    public void SelectWithSkipOnly(string provider, string expected)
    {
        using var context = Open(provider);
        var query = SqlBuilder.Select("id");
        query.From("prov_item").OrderByAscending("id");
        query.Page(3, 10);
        // Top(-1) clears the take of 10 but keeps the skip of 20 from Page(3, 10). The row-number
        // filter stays at > 20 (>= 21 on Oracle), with no upper bound and no TOP.
        query.Top(-1);

        Assert.Equal(expected, OneLine(query.ToSqlString(context)));
    }

    [Fact]
    public void Db2UnionMemberKeepsItsOwnOrderAndLimit()
    {
        using var context = Open("db2");
        var last = SqlBuilder.Select("id");
        last.From("prov_item").OrderByDescending("id");
        last.Top(1);
        var query = SqlBuilder.Select("id");
        query.From("prov_item");
        query.UnionAll(last);

        // The union member is wrapped in parentheses, so its own ORDER BY and LIMIT 1 apply to it
        // alone rather than to the whole union.
        Assert.Equal("SELECT id FROM prov_item UNION ALL (SELECT id FROM prov_item ORDER BY id DESC LIMIT 1 )", OneLine(query.ToSqlString(context)));
    }

    /// <summary>
    /// A new model inserts all three mapped columns, Id, Name and Price, as p0 to p2. Only the
    /// quoting, Oracle's colon prefix and the statement terminators differ by dialect.
    /// </summary>
    [Theory]
    [InlineData("sqlserver", "INSERT INTO [prov_item] ([Id], [Name], [Price]) VALUES (@p0, @p1, @p2);")]
    [InlineData("oracle", "INSERT INTO prov_item (Id, Name, Price) VALUES (:p0, :p1, :p2) ;")]
    [InlineData("db2", "INSERT INTO prov_item (Id, Name, Price) VALUES (@p0, @p1, @p2)")]
    [InlineData("informix", "INSERT INTO prov_item (Id, Name, Price) VALUES (@p0, @p1, @p2);")]
    public void InsertOfAModel(string provider, string expected)
    {
        using var context = Open(provider);

        Assert.Equal(expected, ModelSql(context, new ProvItem { Id = 4, Name = "four", Price = 4.25m }, ModelState.NewModified));
    }

    [Theory]
    [InlineData("sqlserver", "UPDATE [prov_item] SET [Name] = @p0 WHERE [Id] = @po1; SELECT @@ROWCOUNT;")]
    [InlineData("oracle", "UPDATE prov_item SET Name = :p0 WHERE Id = :po1; :p2:=sql%rowcount;")]
    [InlineData("db2", "SELECT COUNT(1) FROM final table(UPDATE prov_item SET Name = @p0 WHERE Id = @po1);")]
    [InlineData("informix", "UPDATE prov_item SET Name = @p0 WHERE Id = @po1; SELECT dbinfo('sqlca.sqlerrd2') from systables where tabid=1;")]
    public void UpdateOfAModel(string provider, string expected)
    {
        using var context = Open(provider);

        Assert.Equal(expected, ModelSql(context, new ProvItem { Id = 4, Name = "four", Price = 4.25m }, ModelState.Modified));
    }

    /// <summary>
    /// A raw statement is parsed and written again with the blanks between its words.
    /// </summary>
    [Theory]
    [InlineData("update t set a = b - -1, c = case when d = 1 then 2 else 3 end where e = 1", "UPDATE [t] SET [a] = [b] - -1, [c] = CASE WHEN [d] = 1 THEN 2 ELSE 3 END WHERE [e] = 1")]
    [InlineData("update t x set a = 1", "UPDATE [t] [x] SET [a] = 1")]
    [InlineData("delete t x where x.a = 1", "DELETE FROM [t] [x] WHERE [x].[a] = 1")]
    [InlineData("insert into t x(a) values(1)", "INSERT INTO [t] x([a]) VALUES(1)")]
    [InlineData("insert into t (a) values (1)", "INSERT INTO t ([a]) VALUES(1)")]
    [InlineData("select w-xpos, 0x1F from t", "SELECT [w]-[xpos], 0x1F FROM [t]")]
    public void RawStatementKeepsItsWordsApart(string sql, string expected)
    {
        // Only SQL Server is used, so identifiers come back bracketed and keywords upper-cased.
        // The cases check that b - -1 keeps its blank so the two minus signs never join into a --
        // comment, that table aliases survive, that DELETE gains FROM, and that 0x1F is left as
        // written.
        using var context = Open("sqlserver");

        Assert.Equal(expected, OneLine(new SqlRawBuilder().Raw(sql).ToSqlString(context)));
    }

    [Fact]
    public void UnboundUnicodePlaceholdersTakeTheirOwnValues()
    {
        using var context = Open("sqlserver");

        // The two values bind to the N? placeholders by position, "new" then "old", and each is
        // written inline as an N-prefixed quoted literal.
        var info = context.PbCrudSqlSyntaxParser.Parse("update prov_item set name = N? where name = N?", new object[] { "new", "old" }, true);

        Assert.Equal("update prov_item set name = N'new' where name = N'old'", info.SqlStatement);
    }

    [Fact]
    public void OracleProcedureCallWithoutArguments()
    {
        using var context = Open("oracle");

        // With an empty argument list, the procedure is written as a bare name inside a begin/end
        // block, with no parentheses.
        Assert.Equal("begin \nproc; end;", context.AdoDbSqlProvider.SqlGenerationHelper.GenerateProcedureQuery("proc", ""));
    }

    [Fact]
    public void OracleCommandBindsTheParametersItsSqlNames()
    {
        using var context = Open("oracle");
        // Four parameters are supplied. :unused is named nowhere in the SQL, and :p2 is the output
        // that receives sql%rowcount.
        var command = new OracleAdoDbCommand("UPDATE prov_item SET Name = :p0 WHERE Id = :po1; :p2:=sql%rowcount;", new[] {
            new AdoDbParameter(":p0", "x", typeof(string)), new AdoDbParameter(":po1", 4, typeof(int)),
            new AdoDbParameter(":p2", null, typeof(int), System.Data.ParameterDirection.Output), new AdoDbParameter(":unused", 1, typeof(int)) }, false);

        // No connection is open, so the run fails once the command's parameters are chosen.
        Assert.ThrowsAny<Exception>(() => command.ExecuteParseOnly(context));
        // Only the three names the SQL uses remain, in the order it uses them.
        Assert.Equal(new[] { ":p0", ":po1", ":p2" }, command.Parameters.Select(p => p.ParameterName));
    }

    [Fact]
    public void OracleByteArrayParameterIsBoundAsAScalar()
    {
        using var context = Open("oracle");
        using var command = new OracleCommand();
        // The mapping is looked up by the CLR type byte[] rather than by a column type name.
        var mapping = context.AdoDbSqlProvider.TypeMapper.FindMapping(typeof(byte[]));

        var parameter = (OracleParameter)mapping.CreateParameter(command, new AdoDbParameter("p0", new byte[] { 1, 2 }, typeof(byte[])));

        // A CollectionType of None means Oracle binds the two bytes as one binary value, not as an
        // array bind of two values.
        Assert.Equal(OracleCollectionType.None, parameter.CollectionType);
    }

    /// <summary>
    /// Each column type name must map to the given CLR type and write the test value as that
    /// dialect's literal. "a'b" has its quote doubled (N-prefixed for national types), 12 is
    /// converted to the CLR type first, and 2024-01-31 13:05 shows each date format, with Informix
    /// using five fractional digits.
    /// </summary>
    [Theory]
    [InlineData("sqlserver", "nvarchar(20)", typeof(string), "N'a''b'")]
    [InlineData("sqlserver", "datetime2", typeof(DateTime), "'2024-01-31 13:05:00.0000000'")]
    [InlineData("oracle", "number(9,0)", typeof(int), "12")]
    [InlineData("oracle", "number(5,2)", typeof(float), "12")]
    [InlineData("oracle", "nvarchar2(20)", typeof(string), "N'a''b'")]
    [InlineData("db2", "decimal(10,2)", typeof(decimal), "12")]
    [InlineData("db2", "varchar(20)", typeof(string), "'a''b'")]
    [InlineData("informix", "datetime year to fraction", typeof(DateTime), "DATETIME(2024-01-31 13:05:00.00000) YEAR TO FRACTION(5)")]
    [InlineData("informix", "boolean", typeof(bool), "'t'")]
    [InlineData("odbc-hana", "bigint", typeof(long), "12")]
    public void TypeMappingOfAColumnType(string provider, string dbTypeName, Type clrType, string literal)
    {
        using var context = Open(provider);
        var mapping = context.AdoDbSqlProvider.TypeMapper.FindMapping(dbTypeName);

        Assert.Equal(clrType, mapping.ClrType);
        // The value is picked by CLR type; Convert.ChangeType covers the numeric cases, so 12
        // becomes an int, float, decimal or long.
        object value = clrType == typeof(string) ? "a'b" : clrType == typeof(DateTime) ? new DateTime(2024, 1, 31, 13, 5, 0) :
            clrType == typeof(bool) ? true : Convert.ChangeType(12, clrType);
        Assert.Equal(literal, mapping.GenerateSqlLiteral(value));
    }

    /// <summary>
    /// The type name a HANA statement header writes for a parameter typed with a sized name.
    /// </summary>
    [Theory]
    [InlineData("varbinary(16)")]
    [InlineData("nvarchar(20)")]
    public void HanaHeaderTypeNameOfASizedName(string dbTypeName)
    {
        using var context = Open("odbc-hana");
        var mapping = (IOdbcHanaTypeMapping)context.AdoDbSqlProvider.TypeMapper.FindMapping(dbTypeName);

        // The sized name comes back unchanged although the parameter's own Size is 3, so the size
        // written in the name is the one kept.
        Assert.Equal(dbTypeName, mapping.ReBuildDbTypeName(new OdbcParameter { Size = 3 }));
    }
}

/// <summary>
/// Paged selects with a filter: the rows are numbered after the WHERE, so Skip counts only the
/// rows the filter keeps.
/// </summary>
public class OfflinePagedFilterTests
{
    /// <summary>
    /// Page(2, 10) skips 10 and takes 10. Because (id &gt; 50) sits inside the numbered subquery,
    /// the rows above number 10 are counted from the first row whose id exceeds 50.
    /// </summary>
    [Theory]
    [InlineData("odbc-ase", "SELECT TOP 10 id FROM(SELECT id, ROW_NUMBER() OVER( ORDER BY id ASC) AS __P_P_H_S__ROW_NUMBER__P_P_H_E__ FROM prov_item WHERE (id > 50)) AS __TABLE_NAME__ WHERE __P_P_H_S__ROW_NUMBER__P_P_H_E__ > 10")]
    [InlineData("odbc-hana", "SELECT TOP 10 \"id\" FROM(SELECT \"id\", ROW_NUMBER() OVER( ORDER BY \"id\" ASC) AS __P_P_H_S__ROW_NUMBER__P_P_H_E__ FROM \"prov_item\" WHERE (\"id\" > 50)) AS __TABLE_NAME__ WHERE __P_P_H_S__ROW_NUMBER__P_P_H_E__ > 10")]
    public void SkipCountsOnlyTheFilteredRows(string provider, string expected)
    {
        using DataContext context = provider == "odbc-ase"
            ? new OdbcAseDataContext(new OdbcAseDataContextOptions("Driver=none"))
            : new OdbcHanaDataContext(new OdbcHanaDataContextOptions("Driver=none"));
        var query = SqlBuilder.Select("id");
        // The value "50" is written into the SQL as it stands, with no parameter.
        query.From("prov_item").Where("id", SqlBinaryOperator.GreaterThan, "50").OrderByAscending("id");
        query.Page(2, 10);

        Assert.Equal(expected, string.Join(" ", query.ToSqlString(context).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
    }
}

/// <summary>
/// Cloned builders and insert values, rendered by the SQL Server provider without a connection.
/// </summary>
public class SqlBuilderCloneTests
{
    /// <summary>
    /// Each render builds a new SQL Server context, so no context is shared between an original and
    /// its clone.
    /// </summary>
    private static string Sql(ISqlBuilderBase builder)
        => string.Join(" ", builder.ToSqlString(new SqlServerDataContext(new SqlServerDataContextOptions("Server=none"))).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

    /// <summary>
    /// Each kind binds at least one of the parameters a and b, so UsedParameters always has keys to
    /// compare.
    /// </summary>
    private static ISqlBuilder Build(string kind)
    {
        var a = SqlBuilder.Parameter<int>("a");
        var b = SqlBuilder.Parameter<int>("b");
        switch (kind)
        {
            case "function": return new SqlFunctionBuilder().Function("fn", FunctionReturnType.Table, a);
            case "procedure": return new SqlProcedureBuilder().Procedure("insert_item", a);
            case "raw":
                // The raw builder gets its parameter before the text, and GetParameterPlacehold
                // supplies the placeholder that stands for a in the SQL.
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
        // The clone is taken before either builder has been rendered.
        var clone = builder.Clone();

        var cloneSql = Sql(clone);

        Assert.Equal(Sql(builder), cloneSql);
        // The key sequences are compared in order, so the clone must collect the same parameters
        // in the same order.
        Assert.Equal(builder.UsedParameters.Keys, clone.UsedParameters.Keys);
    }

    [Fact]
    public void InsertColumnFromASubqueryTakesItsValue()
    {
        var subquery = SqlBuilder.Select("u.b");
        subquery.From("u");
        // The second column is added straight to the statement's column list with a subquery as
        // its value, bypassing Column; the subquery renders in parentheses inside VALUES.
        var insert = (SqlInsertBuilder)SqlBuilder.Insert("t").Column("a", SqlBuilder.Parameter<int>("a"));
        ((InsertBuildStatement)insert.Statement).Columns.Add(
            new ColumnElement("b", null, ((SqlBuilderBase)subquery).Statement, SqlRightType.Statement));

        Assert.Equal("INSERT INTO t([a], [b]) VALUES(@a, (SELECT [u].[b] FROM [u]))", Sql(insert));
    }
}
