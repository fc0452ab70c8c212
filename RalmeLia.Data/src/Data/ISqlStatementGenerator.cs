/*
 * Turns a parsed SqlStatement into a SqlSyntaxDescription.
 */
namespace RalmeLia.Data;

public interface ISqlStatementGenerator
{
    SqlSyntaxDescription Create(SqlStatement statement);
}
