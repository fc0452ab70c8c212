using System;

namespace PowerScript.Bridge;

/// <summary>
/// Represents the outcome of one SQL statement.
/// </summary>
public class SqlResult
{
    /// <summary>
    /// Never null: the setter turns null into an empty string.
    /// </summary>
    private string _errorText = string.Empty;

    /// <summary>
    /// The affected count defaults to zero for statements that report no rows.
    /// </summary>
    public SqlResult(int sqlCode, int affectedCount = 0)
    {
        SqlCode = sqlCode;
        AffectedCount = affectedCount;
    }

    /// <summary>
    /// Gets the SQL status code.
    /// </summary>
    public int SqlCode { get; }

    /// <summary>
    /// Gets the number of affected rows.
    /// </summary>
    public int AffectedCount { get; }

    /// <summary>
    /// Gets the error text associated with the result.
    /// </summary>
    public string ErrorText
    {
        get => _errorText;
        internal set => _errorText = value ?? string.Empty;
    }

    /// <summary>
    /// Gets the database exception associated with the result.
    /// </summary>
    public Exception? DbException { get; internal set; }
}
