/*
 * Operator token, built either from raw text or from the ToSqlString rendering of an SqlOperator.
 */
namespace RalmeLia.Data
{
    internal class SqlOperatorToken : SqlToken
    {
        public SqlOperatorToken(string text) : base(text)
        {
        }

        public SqlOperatorToken(SqlOperator sqlOperator) : base(sqlOperator.ToSqlString())
        {
        }

        public override SqlTokenType Type { get { return SqlTokenType.Operator; } }
    }
}
