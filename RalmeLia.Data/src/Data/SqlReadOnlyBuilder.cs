/*
 * Wraps an existing statement and statement type under a name as a builder that offers no methods
 * to change them.
 */
namespace RalmeLia.Data
{
    internal class SqlReadOnlyBuilder : SqlBuilderBase, ISqlReadOnlyBuilder
    {
        public SqlReadOnlyBuilder(string name, SqlStatementType sqlType, SqlBuildStatement statement) : base(name)
        {
            SqlType = sqlType;
            Statement = statement;
        }
        public override SqlStatementType SqlType { get; }
        internal override SqlBuildStatement Statement { get; }
        public override ISqlBuilder Clone()
        {
            // No copy is made: the clone shares this instance.
            return this;
        }
    }
}
