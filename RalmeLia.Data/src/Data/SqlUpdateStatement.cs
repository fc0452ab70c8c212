/*
 * Models an UPDATE with Table and Set clauses, plus the From and Where clauses of its base class.
 * Clear empties all four clauses in place. Clone builds a new statement with each clause cloned
 * and the same _text.
 */
namespace RalmeLia.Data
{
    public class SqlUpdateStatement : SqlQueryStatement
    {
        public SqlUpdateStatement()
        {
            Table = new SqlClause();
            Set = new SqlClause();
        }

        public SqlClause Table { get; private set; }
        public SqlClause Set { get; private set; }        

        public override SqlStatementType StatementType { get { return SqlStatementType.Update; } }

        public override SqlTokenType Type { get { return SqlTokenType.Statement; } }

        public override void Clear()
        {
            Table.Clear();
            Set.Clear();
            From.Clear();
            Where.Clear();
        }

        public override SqlStatement Clone() => new SqlUpdateStatement
        {
            _text = _text,
            Table = Table.Clone(),
            Set = Set.Clone(),
            From = From.Clone(),
            Where = Where.Clone(),
        };
    }
}
