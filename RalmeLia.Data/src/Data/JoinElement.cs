/*
 * A TableElement that also carries a join type and an On condition; it can name a table, hold raw
 * clause text, or wrap a subquery statement.
 */
namespace RalmeLia.Data
{
    class JoinElement : TableElement
    {
        public JoinElement(string schema, string table, string alias, SqlJoinType joinType) : base(schema, table, alias)
        {
            JoinType = joinType;
        }

        public JoinElement(string clause, string name, SqlJoinType joinType) : base(clause, name)
        {
            this.JoinType = joinType;
        }

        public JoinElement(SqlBuildStatement statement, string alias, SqlJoinType joinType) : base(statement, alias)
        {
            JoinType = joinType;
        }

        public override SqlElementType ElementType => SqlElementType.Join;

        public SqlJoinType JoinType { get; }

        /// <summary>
        /// Clone calls On.Clone, so On must be set before a join is cloned.
        /// </summary>
        public ConditionElement On { get; set; }

        public override SqlElement Clone()
        {
            // The clause constructor is only a starting point; every table field is then
            // overwritten, with On and Statement cloned.
            var element = new JoinElement(this.Table, this.ElementName, this.JoinType)
            {
                On = (ConditionElement)this.On.Clone(),
                Alias = this.Alias,
                Table = this.Table,
                Schema = this.Schema,
                TableType = this.TableType,
                Statement = this.Statement?.Clone()
            };
            return element;
        }
    }
}
