/// <summary>
/// Tells the kind of a SQL statement and prepares statements; SqlStatementAnalyzer implements it.
/// </summary>
internal interface ISqlStatementAnalyzer
{
    PowerServer.Core.SqlType GetSqlStatementType(string sql);

    bool ValidSelectBlobStatement(RalmeLia.Data.DataContext ctx, string selectBlob, out string token);

    (string resultSql, object[] argument) ParseProcedure(RalmeLia.Data.DataContext ctx, string sqlText, object[] parameterValueArray, bool forSchema);

    System.Type ParseUpdateBlobColumn(RalmeLia.Data.DataContext ctx, string sql);

    string GetDbOwner(RalmeLia.Data.DataContext ctx);
}
