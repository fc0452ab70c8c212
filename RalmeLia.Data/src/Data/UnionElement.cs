/*
 * Attaches a statement to be unioned, together with its SqlUnionType; its ElementType reports
 * Statement, the same value StatementElement uses.
 */
namespace RalmeLia.Data
{
    class UnionElement : SqlElement
    {
        public UnionElement(string name, SqlBuildStatement statement, SqlUnionType unionType) : base(name)
        {
            this.UnionType = unionType;
            this.Statement = statement;
        }

        public SqlUnionType UnionType { get; }

        public SqlBuildStatement Statement { get; }

        public override SqlElementType ElementType => SqlElementType.Statement;

        public override SqlElement Clone()
        {
            // Unlike StatementElement, the statement is cloned here, and a null statement stays
            // null.
            return new UnionElement(this.ElementName, this.Statement?.Clone(), this.UnionType);
        }
    }
}
