/*
 * Holds one raw SQL text and its parameters in a RawBuildStatement, which the base builder reads
 * through Statement. Raw sets the text and parameters, and Clone copies the statement into a new
 * builder.
 */
namespace RalmeLia.Data
{
    public class SqlRawBuilder : SqlBuilderBase, ISqlRawBuilder
    {
        private RawBuildStatement _statement;

        public SqlRawBuilder(string name = "") : base(name)
        {
            _statement = new RawBuildStatement(SqlStatementType.SqlRaw);
        }

        internal SqlRawBuilder(string name, bool ignoreSyntaxType) : base(name)
        {
            _statement = new RawBuildStatement(ignoreSyntaxType);
        }

        public override SqlStatementType SqlType => SqlStatementType.SqlRaw;

        internal override SqlBuildStatement Statement => _statement;

        public ISqlBuilder Raw(string sqlText, params ISqlParameter[] parameters)
        {
            // A later call replaces the text, but the new parameters go through AddParameters
            // instead of replacing the earlier ones.
            _statement.SqlRaw = sqlText;
            _statement.AddParameters(parameters);

            return this;
        }

        public override ISqlBuilder Clone()
        {
            // The object initializer swaps the constructor's fresh statement for a clone of this
            // one, which works because _statement is not readonly.
            return new SqlRawBuilder(Name) { _statement = (RawBuildStatement)Statement.Clone() };
        }
    }
}
