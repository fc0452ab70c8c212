/*
 * Holds the outcome of matching a procedure call to a schema: the schema and its name, the
 * statement type, raw parameter text, the merged parameter list and the call's original parameters
 * with their kinds.
 */
using System.Data;

namespace RalmeLia.Data;

internal class ProcedureInfo
{
    public ProcedureInfo(IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> originalParameters, IReadOnlyList<IAdoDbParameter> mergedParameters,
        ProcedureSchema procedureSchema, SqlStatementType statementType, string rawParameters, bool isOverload = false)
    {
        Name = procedureSchema.Name;
        IsOverload = isOverload;
        StatementType = statementType;
        RawParameters = rawParameters;
        ProcedureSchema = procedureSchema;
        // UsedParamValues starts empty and is the only property that can be replaced after
        // construction.
        UsedParamValues = new List<ParamValue>();
        MergedParameters = mergedParameters;
        OriginalParameters = originalParameters;
    }

    public string Name { get; }

    public string RawParameters { get; }

    public bool IsOverload { get; }

    public ProcedureSchema ProcedureSchema { get; }

    public SqlStatementType StatementType { get; }

    public IReadOnlyList<ParamValue> UsedParamValues { get; set; }

    public IReadOnlyList<IAdoDbParameter> MergedParameters { get; }
    
    public IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> OriginalParameters { get; }
}
