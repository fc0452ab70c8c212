/*
 * Converts a delete build statement into a SQL delete statement. Parameters are parsed first, then
 * the table, from, join and where clauses in that order. At least one of the table or from clauses
 * must parse, or an InvalidCastException is thrown.
 */
using System;

namespace RalmeLia.Data
{
    internal abstract class DeleteBuilderParser : SqlBuilderParser
    {
        public DeleteBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
           : base(factory, helper, typeMapper)
        {
            
        }
        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            SqlDeleteStatement sqlDeleteStatement = new SqlDeleteStatement();
            DeleteBuildStatement deleteStatement = (DeleteBuildStatement)statement;
            // 添加参数要在解析条件前解析，因为生存的参数名可能会不一样
            this.ParseBuildParameters(deleteStatement);
            bool results = this.ParseClause(deleteStatement, sqlDeleteStatement.Table, deleteStatement.Table, SqlWhitespaceToken.Whitespace);
            // The from clause is evaluated first in this condition, so it is always parsed. The
            // earlier table result is combined with it, and the exception is thrown only when both
            // fail.
            if (!this.ParseClause(deleteStatement, sqlDeleteStatement.From, deleteStatement.From, SqlWhitespaceToken.Whitespace) &&
                !results)
            {
                throw new InvalidCastException("Missing 'Delete' table.");
            }
            // Join elements go into the same From list as the from clause, after it, so join text
            // follows the table source.
            this.ParseClause(deleteStatement, sqlDeleteStatement.From, deleteStatement.Join, SqlWhitespaceToken.Whitespace);
            this.ParseClause(deleteStatement, sqlDeleteStatement.Where, deleteStatement.Where, SqlWhitespaceToken.Whitespace);
            return sqlDeleteStatement;
        }
    }
}
