/*
 * Builds a SELECT from seven clauses, each bound to OnChanged so edits raise Version, plus Skip,
 * Take and IsDistinct, whose setters do the same. Clear resets every part, and Clone rebuilds each
 * clause against the copy's own OnChanged.
 */
namespace RalmeLia.Data
{
    class SelectBuildStatement : SqlBuildStatement
    {
        private bool _isDistinct;
        /// <summary>
        /// -1 is both the starting and the cleared value for Skip and Take.
        /// </summary>
        private int _skip = -1;
        private int _take = -1;

        public SelectBuildStatement()
        {
            Select = new SqlBuildClause(this.OnChanged);
            From = new SqlBuildClause(this.OnChanged);
            Where = new SqlBuildClause(this.OnChanged);
            GroupBy = new SqlBuildClause(this.OnChanged);
            Having = new SqlBuildClause(this.OnChanged);
            OrderBy = new SqlBuildClause(this.OnChanged);
            Unions = new SqlBuildClause(this.OnChanged);
        }

        public SelectBuildStatement(bool ignoreDelimitIdentifier) : this()
        {
            // Set only here or by Clone; outside this class it cannot change later.
            IgnoreDelimitIdentifier = ignoreDelimitIdentifier;
        }

        public override SqlStatementType StatementType => SqlStatementType.Select;

        public int Skip
        {
            get => _skip;
            // The value is stored first, then Version is raised; assigning the same value still
            // counts as a change.
            set
            {
                _skip = value;
                this.OnChanged(null);
            }
        }

        public int Take
        {
            get => _take; set
            {
                _take = value;
                this.OnChanged(null);
            }
        }

        public bool IsDistinct
        {
            get => _isDistinct;
            set
            {
                _isDistinct = value;
                this.OnChanged(null);
            }
        }

        public SqlBuildClause Select { get; private set; }

        public SqlBuildClause From { get; private set; }

        public SqlBuildClause Where { get; private set; }

        public SqlBuildClause GroupBy { get; private set; }

        public SqlBuildClause Having { get; private set; }

        public SqlBuildClause OrderBy { get; private set; }

        public SqlBuildClause Unions { get; private set; }

        internal bool IgnoreDelimitIdentifier { get; private set; }

        public override void Clear()
        {
            // base.Clear empties the parameter map and resets Version; each clause is then cleared
            // in turn.
            base.Clear();
            this.Select.Clear();
            this.From.Clear();
            this.Where.Clear();
            this.GroupBy.Clear();
            this.Having.Clear();
            this.OrderBy.Clear();
            this.Unions.Clear();
            _isDistinct = false;
            _version = 0;
            this.Take = -1;
            this.Skip = -1;
        }

        public override SqlBuildStatement Clone()
        {
            // The initializer goes through the three setters, so the copy's Version is already 3
            // before its clauses are replaced.
            var statement = new SelectBuildStatement()
            {
                Skip = this.Skip,
                Take = this.Take,
                IsDistinct = this.IsDistinct
            };
            // Each clause is cloned against the copy's OnChanged, so changing the copy leaves this
            // statement's Version alone.
            statement.Select = this.Select.Clone(statement.OnChanged);
            statement.From = this.From.Clone(statement.OnChanged);
            statement.Where = this.Where.Clone(statement.OnChanged);
            statement.GroupBy = this.GroupBy.Clone(statement.OnChanged);
            statement.Having = this.Having.Clone(statement.OnChanged);
            statement.OrderBy = this.OrderBy.Clone(statement.OnChanged);
            statement.Unions = this.Unions.Clone(statement.OnChanged);
            // The copy is made with the parameterless constructor, so the flag is carried over
            // here.
            statement.IgnoreDelimitIdentifier = this.IgnoreDelimitIdentifier;
            // The original's parameters are added as they are, because the cloned elements still
            // use them; their placeholder names match SQL text built from the original.
            statement.AddParameters(this.Parameters);
            return statement;
        }
    }
}
