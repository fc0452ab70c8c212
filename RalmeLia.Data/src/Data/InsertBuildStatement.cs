/*
 * Builds an INSERT from a Table clause and a Columns clause, both bound to this statement's
 * OnChanged so edits raise its Version.
 */
namespace RalmeLia.Data
{
    class InsertBuildStatement : SqlBuildStatement
    {
        public InsertBuildStatement()
        {
            Table = new SqlBuildClause(this.OnChanged);
            Columns = new SqlBuildClause(this.OnChanged);
        }

        public override SqlStatementType StatementType => SqlStatementType.Insert;

        public SqlBuildClause Table { get; private set; }

        public SqlBuildClause Columns { get; private set; }

        public override SqlBuildStatement Clone()
        {
            var statement = new InsertBuildStatement();
            statement.Table = this.Table.Clone(statement.OnChanged);
            statement.Columns = this.Columns.Clone(statement.OnChanged);
            // Parameters are added as they are, so the copy refers to the same parameter objects.
            statement.AddParameters(this.Parameters);
            return statement;
        }

        public override void Clear()
        {
            // base.Clear empties the parameters and resets Version before the two clauses are
            // cleared.
            base.Clear();
            this.Table.Clear();
            this.Columns.Clear();
            _parameters.Clear();
        }
    }
}
