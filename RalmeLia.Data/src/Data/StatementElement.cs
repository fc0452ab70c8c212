/*
 * Wraps a nested statement under an alias, which also serves as the element name.
 */
namespace RalmeLia.Data
{
    class StatementElement : SqlElement
    {
        public StatementElement(SqlBuildStatement statement, string alias) : base(alias)
        {
            this.Alias = alias;
            this.Statement = statement;
        }

        public override SqlElementType ElementType => SqlElementType.Statement;

        public SqlBuildStatement Statement { get; }

        public string Alias { get; }

        public override SqlElement Clone()
        {
            // The statement is passed as it is, so the clone and this element share one statement.
            return new StatementElement(this.Statement, this.Alias);
        }
    }
}
