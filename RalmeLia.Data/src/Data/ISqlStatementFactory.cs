/*
 * Internal factory that returns a parser and a generator, for both SQL text and builders, for each
 * SqlStatementType.
 */
namespace RalmeLia.Data;

internal interface ISqlStatementFactory
{
    ISqlStatementParser GetSqlParser(SqlStatementType statementType);

    ISqlStatementGenerator GetSqlGenerator(SqlStatementType statementType);

    ISqlBuilderParser GetBuilderParser(SqlStatementType statementType);

    ISqlBuilderGenerator GetBuilderGenerator(SqlStatementType statementType);
}
