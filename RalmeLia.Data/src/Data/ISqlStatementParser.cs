/*
 * Parses SQL text into a SqlStatement model.
 */
namespace RalmeLia.Data;

public interface ISqlStatementParser
{
    SqlStatement Parse(string sqlText);
}
