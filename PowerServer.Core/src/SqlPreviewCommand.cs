/*
 * Holds the inputs for a SQL preview request and returns them unchanged through getters. It passes
 * an empty string as the base request's third argument.
 */
using System.Collections.Generic;
using PowerServer.Core;

sealed class SqlPreviewCommand : DynamicRequestBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.SqlPreview;

    private readonly string _sqlText;
    private readonly bool _isDynamic;
    private readonly SqlPreviewAction _action;
    private readonly IList<SqlParameter> _parameters;
    private readonly IList<SqlParameter> _outputParameters;
    private readonly IList<ProcedureCall> _procedureCalls;

    public SqlPreviewCommand(
        string sessionId,
        string transactionName,
        string sqlText,
        bool isDynamic,
        SqlPreviewAction action,
        IList<SqlParameter> parameters,
        IList<SqlParameter> outputParameters,
        IList<ProcedureCall> procedureCalls)
        : base(sessionId, transactionName, string.Empty)
    {
        _action = action;
        _sqlText = sqlText;
        _isDynamic = isDynamic;
        _parameters = parameters;
        _outputParameters = outputParameters;
        _procedureCalls = procedureCalls;
    }

    /// <summary>
    /// The getters return the stored list references themselves, so a caller's later changes to
    /// those lists show through this command.
    /// </summary>
    public IList<ProcedureCall> GetCalls() => _procedureCalls;

    /// <summary>
    /// GetTableName returns the SQL text given to the constructor, and IsProcedure returns the
    /// isDynamic flag.
    /// </summary>
    public string GetTableName() => _sqlText;

    public bool IsProcedure() => _isDynamic;

    public IList<SqlParameter> GetInputParameters() => _parameters;

    public IList<SqlParameter> GetOutputParameters() => _outputParameters;
}
