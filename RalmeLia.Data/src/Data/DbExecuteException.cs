namespace RalmeLia.Data;

using System;
using System.Data.Common;

/// <summary>
/// Represents error related to query execution.
/// </summary> 
internal class DbExecuteException : DbException
{
  /// <summary>
  /// Constuctor.
  /// </summary>
  /// <param name="exception">DbException object.</param>
  /// <param name="sqlText">Sqltext requested to send to database.</param>
  /// <param name="sqlDbCode">Error code.</param>
  public DbExecuteException(Exception exception, string sqlText, int sqlDbCode)
    : base(exception.Message, exception)
  {
    // Keeps the SQL text beside the wrapped error, so a failed statement can be read from the
    // exception alone.
    this.SqlText = sqlText;
    this.SqlDbCode = sqlDbCode;
  }

  /// <summary>
  /// Submitted SQL text.  Useful for debug.
  /// </summary>
  public string SqlText { get; }

  /// <summary>
  /// SQL error code from the database. Useful for debug.
  /// </summary>
  public int SqlDbCode { get; }
}
