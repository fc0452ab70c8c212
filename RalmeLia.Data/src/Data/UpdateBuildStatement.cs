namespace RalmeLia.Data
{
    /// <summary>
    /// Holds the pieces of an UPDATE: the target table, the column assignments, and the from, join
    /// and where clauses.
    /// </summary>
    class UpdateBuildStatement : SqlBuildStatement
    {
        public UpdateBuildStatement()
        {
            Table = new SqlBuildClause(this.OnChanged);
            Columns = new SqlBuildClause(this.OnChanged);
            From = new SqlBuildClause(this.OnChanged);
            Join = new SqlBuildClause(this.OnChanged);
            Where = new SqlBuildClause(this.OnChanged);
        }

        public override SqlStatementType StatementType => SqlStatementType.Update;

        public SqlBuildClause Table { get; private set; }

        public SqlBuildClause Columns { get; private set; }

        public SqlBuildClause From { get; private set; }

        public SqlBuildClause Join { get; private set; }

        public SqlBuildClause Where { get; private set; }

        /// <summary>
        /// Every clause is rebound to the new statement's OnChanged so the clone tracks its own
        /// version.
        /// </summary>
        public override SqlBuildStatement Clone()
        {
            var statement = new UpdateBuildStatement();
            statement.Table = this.Table.Clone(statement.OnChanged);
            statement.Columns = this.Columns.Clone(statement.OnChanged);
            statement.From = this.From.Clone(statement.OnChanged);
            statement.Join = this.Join.Clone(statement.OnChanged);
            statement.Where = this.Where.Clone(statement.OnChanged);
            statement.AddParameters(this.Parameters);
            return statement;
        }

        public override void Clear()
        {
            base.Clear();
            this.Table.Clear();
            this.Columns.Clear();
            this.From.Clear();
            this.Join.Clear();
            this.Where.Clear();
        }
    }
}
