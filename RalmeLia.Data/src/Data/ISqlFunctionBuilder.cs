/*
 * Declares an internal builder that produces a SQL function call with a declared
 * FunctionReturnType and its ISqlParameter arguments.
 */
namespace RalmeLia.Data;

internal interface ISqlFunctionBuilder
    : ISqlBuilder
{
    ISqlBuilder Function(string functionName, FunctionReturnType returnType, params ISqlParameter[] parameters);
}
