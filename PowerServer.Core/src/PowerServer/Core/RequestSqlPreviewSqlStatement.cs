/*
 * One preview statement: plain SQL, optional secure text that replaces the plain SQL when decoded,
 * and a parameter list. The parameter list has no setter.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSqlPreviewSqlStatement
{
    private string _sql = String.Empty;
    private string _secureSql;
    private IList<SqlParameter> _parameters;

    public RequestSqlPreviewSqlStatement()
    {
        // The list is created once here and exposed only through a getter.
        _parameters = new List<SqlParameter>();
    }

    public string SqlStatement
    {
        get { return _sql; }
        set { _sql = value; }
    }

    public string SecureSqlStatement
    {
        get { return _secureSql; }
        set { _secureSql = value; }
    }

    public IList<SqlParameter> Parameters
    { 
        get { return _parameters; } 
    }

    public void DescryptSqlSyntax(string protocolVersion)
    {
        // The plain SQL is overwritten only when the secure text is non-blank. Otherwise the plain
        // SQL stays as it is.
        if (!string.IsNullOrWhiteSpace(_secureSql))
        {
            _sql = ProtocolText.Descrypt(_secureSql, protocolVersion);
        }
    }
}
