/*
 * Describes one SQL operation in a request. Assigning the parameter array normalizes it and
 * rebuilds the SqlParameter list from it. The statement arrives as secure text under the key
 * sqlstatements. DynamicSql only receives a decoded copy once DescryptSqlSyntax runs with the
 * protocol version.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSqlOperation
{
    private int _contentType;
    private string _moduleOrModelName;
    private string _sqlId;
    private string _secureDynamicSql;
    private string _dynamicSql;
    private IList<object[]> _parmArray;
    private IList<SqlParameter> _sqlParameters;

    public RequestSqlOperation()
    {

    }

    [JsonPropertyName("contenttype")]
    public int ContentType
    {
        get { return _contentType; }
        set { _contentType = value; }
    }

    [JsonPropertyName("modulename")]
    public string ModuleOrModelName
    {
        get { return _moduleOrModelName; }
        set { _moduleOrModelName = value; }
    }

    [JsonPropertyName("sqlid")]
    public string SqlId
    {
        get { return _sqlId; }
        set { _sqlId = value; }
    }

    /// <summary>
    /// The JSON key sqlstatements fills the secure text, not DynamicSql.
    /// </summary>
    [JsonPropertyName("sqlstatements")]
    public string SecureDynamicSql
    {
        get { return _secureDynamicSql; }
        set { _secureDynamicSql = value; }
    }

    public string DynamicSql
    {
        get { return _dynamicSql; }
        set { _dynamicSql = value; }
    }

    public IList<SqlParameter> SqlParameters
    {
        get { return _sqlParameters; }
        set { _sqlParameters = value; }
    }

    [JsonPropertyName("parameters")]
    public IList<object[]> ParmArray
    {
        get { return _parmArray; }
        // Each assignment both normalizes the rows and rebuilds SqlParameters from them, so the
        // two lists stay in step.
        set
        {
            _parmArray = ParameterValueConverter.NormalizeParmArray(value);
            ConstructSqlParmCollection();
        }
    }

    private void ConstructSqlParmCollection()
    {
        // A null or empty array leaves SqlParameters as it was, not cleared.
        if (_parmArray == null || _parmArray.Count<1) return;

        // A fresh list is built, so values from an earlier assignment are dropped.
        SqlParameters = new List<SqlParameter>();

        foreach (object[] parmArray in _parmArray)
        {
            // Each row becomes one parameter. Three rows give three SqlParameters in the same
            // order.
            SqlParameter sqlParm = SqlParameter.Create(parmArray, false);
            SqlParameters.Add(sqlParm);
        }
    }

    /// <summary>
    /// A secure statement, when the client sent one, replaces the plain one.
    /// </summary>
    public void DescryptSqlSyntax(string protocolVersion)
    {
        // Blank or whitespace secure text leaves any existing DynamicSql unchanged.
        if (!string.IsNullOrWhiteSpace(_secureDynamicSql))
        {
            _dynamicSql = ProtocolText.Descrypt(_secureDynamicSql, protocolVersion);
        }
    }
}
