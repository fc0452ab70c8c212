/*
 * Declares a builder that wraps literal SQL text together with the parameters its placeholders
 * use.
 */
namespace RalmeLia.Data;

public interface ISqlRawBuilder
    : ISqlBuilder
{
    ISqlBuilder Raw(string sqlText, params ISqlParameter[] parameters);
}
