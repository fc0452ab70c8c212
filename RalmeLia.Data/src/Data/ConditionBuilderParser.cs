/*
 * Turns a condition build statement into a SQL condition statement. Build parameters are parsed
 * first, then the condition clause is parsed into the new statement's Condition list, with parts
 * joined by the whitespace token.
 */
namespace RalmeLia.Data
{
    internal abstract class ConditionBuilderParser : SqlBuilderParser
    {
        public ConditionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
           : base(factory, helper, typeMapper)
        {
            
        }
        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            SqlConditionStatement sqlContionStatement = new SqlConditionStatement();
            ConditionStatement condtionStatement = (ConditionStatement)statement;
            // 添加参数要在解析条件前解析，因为生存的参数名可能会不一样
            this.ParseBuildParameters(condtionStatement);
            // The boolean result of ParseClause is ignored here, so a condition that yields
            // nothing raises no exception and an empty condition statement is returned.
            this.ParseClause(condtionStatement, sqlContionStatement.Condition, condtionStatement.Condition, SqlWhitespaceToken.Whitespace);
            return sqlContionStatement;
        }
    }
}
