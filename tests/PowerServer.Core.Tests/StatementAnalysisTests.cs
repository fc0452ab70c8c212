using Xunit;

namespace PowerServer.Core.Tests;

/// <summary>
/// How a dynamic SQL request is classified before it is run: by its leading keyword, read past
/// comments and opening parentheses. The keywords are the code's own strings, taken by their ids.
/// </summary>
public class StatementAnalysisTests
{
    private readonly SqlStatementAnalyzer analyzer = new();

    [Fact]
    public void GetSqlStatementType_ReadsTheLeadingKeyword()
    {
        var delete = StringResolver.Resolve(-1034321565);
        var insert = StringResolver.Resolve(-1034321583);

        Assert.Equal(SqlType.Delete, analyzer.GetSqlStatementType($"/* old rows */ (( {delete} p005_fish"));
        Assert.Equal(SqlType.Insert, analyzer.GetSqlStatementType($"-- new row\n\t{insert} p005_fish"));
        // Any other statement is taken for a procedure call; blank text is unknown.
        Assert.Equal(SqlType.StoredProcedure, analyzer.GetSqlStatementType("p005_refill 3"));
        Assert.Equal(SqlType.Unknown, analyzer.GetSqlStatementType("  "));
    }

    [Fact]
    public void GetSqlStatementType_ReadsASelectPastAComment()
    {
        var select = StringResolver.Resolve(-1034321638);

        Assert.Equal(SqlType.Select, analyzer.GetSqlStatementType($"/* all rows */ {select} p005_fish"));
    }
}
