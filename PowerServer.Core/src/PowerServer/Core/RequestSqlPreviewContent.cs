/*
 * Holds the preview details: the table, whether the target is a procedure, the action,
 * return-value and key columns, and the statements. The column lists and statements go through
 * custom JSON converters. The statement list can be decoded in place and then joined into one
 * string for display or logging.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSqlPreviewContent
{
    private string _tableName = String.Empty;
    private bool _isProcedure;
    private SqlPreviewAction _action;
    /// <summary>
    /// The lists start empty rather than null, so GetSqlStatement and DescryptSqlSyntax can iterate
    /// them when the JSON omits them.
    /// </summary>
    private IList<SqlParameter> _returnValueColumns = new List<SqlParameter>();
    private IList<SqlParameter> _keyColumns = new List<SqlParameter>();
    private IList<RequestSqlPreviewSqlStatement> _sqlStatements = new List<RequestSqlPreviewSqlStatement>();

    public RequestSqlPreviewContent()
    {
        
    }

    public string TableName
    {
        get { return _tableName; }
        set { _tableName = value; }
    }

    public bool IsProcedure
    {
        get { return _isProcedure; }
        set { _isProcedure = value; }
    }

    public SqlPreviewAction Action
    {
        get { return _action; }
        set { _action = value; }
    }

    /// <summary>
    /// Both column lists are read through SqlParameterListConverter rather than the default list
    /// handling.
    /// </summary>
    [JsonConverter(typeof(SqlParameterListConverter))]
    public IList<SqlParameter> ReturnValueColumns
    {
        get { return _returnValueColumns; }
        set { _returnValueColumns = value; }
    }

    [JsonConverter(typeof(SqlParameterListConverter))]
    public IList<SqlParameter> KeyColumns
    {
        get { return _keyColumns; }
        set { _keyColumns = value; }
    }

    [JsonConverter(typeof(RequestSqlPreviewConverter))]
    public IList<RequestSqlPreviewSqlStatement> SqlStatements
    {
        get { return _sqlStatements; }
        set { _sqlStatements = value; }
    }

    public string GetSqlStatement()
    {
        // Statements "A" and "B" give "A;B". An empty list gives an empty string.
        return String.Join(';', SqlStatements.Select(stmt => stmt.SqlStatement));
    }

    public void DescryptSqlSyntax(string protocolVersion)
    {
        // Each statement decides for itself whether it has secure text to decode.
        foreach (var statement in SqlStatements)
        {
            statement.DescryptSqlSyntax(protocolVersion);
        }
    }
}
