/*
 * Records the joins of a SQL statement and hands off to the condition and where builders it
 * derives from. Every join overload, whatever its join type, ends in AddJoin. AddJoin appends a
 * JoinElement to the shared join clause and makes it the current join, so the On, AndOn and OrOn
 * calls inherited from the base classes attach to the join added last. A join target is a table
 * name with optional alias and schema, another builder's statement used as a subquery, or raw join
 * text. The where, group, having and order clauses given to the constructor are wrapped in one
 * SqlWhereBuilder, and the inherited Where, GroupBy, Having and OrderBy calls and AsWhere continue
 * the chain on it.
 */
namespace RalmeLia.Data
{
    internal class SqlJoinBuilder : SqlJoinOnBuilder, ISqlJoinBuilder
    {
        /// <summary>
        /// The join clause goes to the base as the clause that conditions are added to. The other
        /// four clauses are reachable only through the SqlWhereBuilder built here.
        /// </summary>
        public SqlJoinBuilder(ISqlBuilder builder, SqlBuildClause join, SqlBuildClause where, SqlBuildClause group, SqlBuildClause having, SqlBuildClause order) : base(builder, new SqlWhereBuilder(builder, where, group, having, order), join)
        {

        }

        /// <summary>
        /// The On and AndOn methods rely on _current being set here; without it they throw
        /// InvalidOperationException. Each new join call moves _current to the new join, so
        /// conditions can no longer be added to the earlier one.
        /// </summary>
        private ISqlJoinOnBuilder AddJoin(JoinElement element)
        {
            this._clause.Add(element);
            this._current = element;
            return this;
        }

        public bool HasJoin
        {
            get => this._clause.Has<JoinElement>();
        }

        /// <summary>
        /// Matches joins by table using string equality, so the match is case-sensitive; when
        /// several joins use the same table, TryGet decides which one is reported. Returns null
        /// when no join matches, which keeps "no such join" apart from every real join type.
        /// </summary>
        public SqlJoinType? GetJoinType(string tableName)
        {
            if (this._clause.TryGet<JoinElement>(m => tableName.Equals(m.Table), out JoinElement join))
            {
                return join.JoinType;
            }
            return null;
        }

        public ISqlJoinOnBuilder Join(string table)
        {
            return this.Join(table, (string)null, (string)null);
        }

        public ISqlJoinOnBuilder Join(string table, string alias)
        {
            return this.Join(table, alias, (string)null);
        }

        public ISqlJoinOnBuilder Join(string table, string alias, string schema)
        {
            return this.AddJoin(new JoinElement(schema, table, alias, SqlJoinType.Join));
        }

        /// <summary>
        /// Because of the cast, only builders deriving from SqlBuilderBase are accepted; any other
        /// ISqlBuilder raises InvalidCastException. The subquery's parameters are copied into the
        /// join clause before the join is added, so the outer statement carries them along with the
        /// embedded statement.
        /// </summary>
        public ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return this.AddJoin(new JoinElement(builder.Statement, alias, SqlJoinType.Join));
        }

        /// <summary>
        /// Raw join text is stored as given, and every raw overload without a builder alias passes
        /// an empty one.
        /// </summary>
        public ISqlJoinOnBuilder JoinRaw(string joinClause)
        {
            return this.JoinRaw(joinClause, "");
        }

        public ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias)
        {
            return this.AddJoin(new JoinElement(joinClause, builderAlias, SqlJoinType.Join));
        }

        public ISqlJoinOnBuilder InnerJoin(string table)
        {
            return this.InnerJoin(table, (string)null, (string)null);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias)
        {
            return this.InnerJoin(table, alias, (string)null);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema)
        {
            return this.AddJoin(new JoinElement(schema, table, alias, SqlJoinType.Inner));
        }

        public ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return this.AddJoin(new JoinElement(builder.Statement, alias, SqlJoinType.Inner));
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause)
        {
            return this.InnerJoinRaw(joinClause, "");
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias)
        {
            return this.AddJoin(new JoinElement(joinClause, builderAlias, SqlJoinType.Inner));
        }

        public ISqlJoinOnBuilder LeftJoin(string table)
        {
            return this.LeftJoin(table, (string)null, (string)null);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias)
        {
            return this.LeftJoin(table, alias, (string)null);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema)
        {
            return this.AddJoin(new JoinElement(schema, table, alias, SqlJoinType.Left));

        }

        public ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return this.AddJoin(new JoinElement(builder.Statement, alias, SqlJoinType.Left));
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause)
        {
            return LeftJoinRaw(joinClause, "");
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias)
        {
            return AddJoin(new JoinElement(joinClause, builderAlias, SqlJoinType.Left));
        }

        public ISqlJoinOnBuilder FullJoin(string table)
        {
            return this.FullJoin(table, (string)null, (string)null);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias)
        {
            return this.FullJoin(table, alias, (string)null);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias, string schema)
        {
            return this.AddJoin(new JoinElement(schema, table, alias, SqlJoinType.Full));
        }

        public ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return this.AddJoin(new JoinElement(builder.Statement, alias, SqlJoinType.Full));
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause)
        {
            return FullJoinRaw(joinClause, "");
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias)
        {
            return this.AddJoin(new JoinElement(joinClause, builderAlias, SqlJoinType.Full));
        }

        public ISqlJoinOnBuilder RightJoin(string table)
        {
            return this.RightJoin(table, (string)null, (string)null);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias)
        {
            return this.RightJoin(table, alias, (string)null);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias, string schema)
        {
            return this.AddJoin(new JoinElement(schema, table, alias, SqlJoinType.Right));
        }

        public ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return this.AddJoin(new JoinElement(builder.Statement, alias, SqlJoinType.Right));
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause)
        {
            return RightJoinRaw(joinClause, "");
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias)
        {
            return AddJoin(new JoinElement(joinClause, builderAlias, SqlJoinType.Right));
        }

        /// <summary>
        /// The cast holds because the constructor stores a SqlWhereBuilder in _where. It returns
        /// the where builder itself, so further calls no longer go to the join methods.
        /// </summary>
        public ISqlWhereAndOr AsWhere()
        {
            return (SqlWhereBuilder)_where;
        }

    }
}
