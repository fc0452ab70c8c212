using RalmeLia.Data;

namespace RalmeLia.Data.Informix
{
    /// <summary>
    /// Represents Informix SQL select statement generator.
    /// </summary>
    internal class InformixSqlSelectStatementGenerator : SqlSelectStatementGenerator
    {
        private readonly string _rowNumberName = "__P_P_H_S__ROW_NUMBER__P_P_H_E__";

        /// <summary>
        /// Creates an instance of type <see cref="InformixSqlSelectStatementGenerator"/>.
        /// </summary>
        /// <param name="factory">The source <see cref="ISqlStatementFactory"/>.</param>
        /// <param name="helper">The source <see cref="ISqlGenerationHelper"/>.</param>
        /// <param name="typeMapper">The source <see cref="ITypeMapper"/>.</param>
        public InformixSqlSelectStatementGenerator(ISqlStatementFactory factory,
            ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        { }

        /// <summary>
        /// SKIP and FIRST page in the select list, so a paged select keeps its ORDER BY at the end.
        /// </summary>
        protected override System.Collections.Generic.IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var tokens = (System.Collections.Generic.List<SqlToken>)base.SpliceStatement(statement);
            var select = (SqlSelectStatement)statement;
            if (select.Skip != -1)
            {
                CreateOrderBy(tokens, select);
            }
            return tokens;
        }

	    /// <summary>
        /// Creates the select component of a select statement.
        /// </summary>
        /// <param name="tokens">The token list representing the select statement.</param>
        /// <param name="select">An instance of the select SQL statement.</param>
        protected override void CreateSelectKeyword(System.Collections.Generic.List<SqlToken> tokens, SqlSelectStatement select)
        {
            // Informix takes the paging and distinct options right after SELECT, in the order
            // SKIP, FIRST, DISTINCT. This method emits only that prefix, and the caller appends
            // the select list after it.
            tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
            // A value of -1 or below means no paging was requested. Zero is a real value and emits
            // SKIP 0.
            if (select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(InformixSqlKeywords.SKIP));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Skip.ToString()));
            }
            if (select.Take > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.FIRST));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Take.ToString()));
            }
            if (select.IsDistinst)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
            }
            // The trailing space separates the last keyword or number from the select list, even
            // when no options were added.
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

    }
}
