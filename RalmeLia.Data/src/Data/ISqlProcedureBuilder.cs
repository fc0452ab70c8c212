/*
 * Declares a builder that produces a stored-procedure call from a name and ISqlParameter
 * arguments.
 */
namespace RalmeLia.Data;

public interface ISqlProcedureBuilder
    : ISqlBuilder
{
    ISqlBuilder Procedure(string procedureName, params ISqlParameter[] parameters);
}
