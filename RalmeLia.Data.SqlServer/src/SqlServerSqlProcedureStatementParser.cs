/*
 * Parses stored procedure statement text through a SQL Server tokenizer and the inherited
 * ParseStatement. When the text produces no tokens, null is returned.
 */
using System.Diagnostics.CodeAnalysis;

namespace RalmeLia.Data.SqlServer
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="This class has many dependencies.")]
    internal class SqlServerSqlProcedureStatementParser : SqlProcedureStatementParser
    {
        public SqlServerSqlProcedureStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (SqlServerSqlTokenizer tokenizer = new SqlServerSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // MoveNext serves only as an emptiness test, and Reset rewinds the tokenizer
                    // so the inherited parser sees every token, including the first.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
