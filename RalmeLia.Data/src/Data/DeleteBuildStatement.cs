namespace RalmeLia.Data
{
    /// <summary>
    /// Holds the pieces of a DELETE. Each clause reports changes back to this statement.
    /// </summary>
    class DeleteBuildStatement : SqlBuildStatement
    {
        public DeleteBuildStatement()
        {
            Table = new SqlBuildClause(this.OnChanged);
            From = new SqlBuildClause(this.OnChanged);
            Join = new SqlBuildClause(this.OnChanged);
            Where = new SqlBuildClause(this.OnChanged);
        }

        public override SqlStatementType StatementType => SqlStatementType.Delete;

        public SqlBuildClause Table { get; private set; }

        public SqlBuildClause From { get; private set; }

        public SqlBuildClause Join { get; private set; }

        public SqlBuildClause Where { get; private set; }

        /// <summary>
        /// Every clause is rebound to the new statement's OnChanged so the clone tracks its own
        /// version. The parameters are the original's own, which the cloned elements still use.
        /// </summary>
        public override SqlBuildStatement Clone()
        {
            var statement = new DeleteBuildStatement();
            statement.Table = this.Table.Clone(statement.OnChanged);
            statement.From = this.From.Clone(statement.OnChanged);
            statement.Join = this.Join.Clone(statement.OnChanged);
            statement.Where = this.Where.Clone(statement.OnChanged);
            statement.AddParameters(this.Parameters);
            return statement;
        }
    }
}
