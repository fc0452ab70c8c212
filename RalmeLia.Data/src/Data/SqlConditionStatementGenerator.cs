using System.Collections.Generic;

namespace RalmeLia.Data;

/// <summary>
/// Base statement generator for condition statements used in SQL construction (i.e 'SELECT * FROM table WHERE column X = Y', 'WHERE' is a condition statement).
/// </summary>
abstract class SqlConditionStatementGenerator : SqlStatementGenerator
{
    public SqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    {
    }

    protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
    {
        List<SqlToken> tokens = new List<SqlToken>();

        // Only condition statements are handled here. Any other kind goes to the base generator
        // unchanged.
        if (statement.StatementType == SqlStatementType.Condition)
        {
            SqlConditionStatement condition = (SqlConditionStatement)statement;
            // Only the condition clause itself is emitted, with no keyword and no surrounding
            // whitespace.
            tokens.AddRange(SpliceClause(condition.Condition));
        }
        else
        {
            tokens.AddRange(base.SpliceStatement(statement));
        }

        return tokens;
    }
}
