/// <summary>
/// Tells the kind of a SQL statement and prepares statements; SqlStatementAnalyzer implements it.
/// </summary>
internal interface ISqlStatementAnalyzer
{
}
