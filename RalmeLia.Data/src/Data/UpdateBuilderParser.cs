/*
 * Builds a SqlUpdateStatement from an UpdateBuildStatement by running the base ParseClause helper
 * over the table, set, from, join and where parts in that order. A missing table or column list
 * throws; the other clauses are optional.
 */
using System;
using System.Linq;

namespace RalmeLia.Data;

internal abstract class UpdateBuilderParser : SqlBuilderParser
{
    public UpdateBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
      : base(factory, helper, typeMapper)
    {
    }

    /// <summary>
    /// The input must be an UpdateBuildStatement, or the cast throws.
    /// </summary>
    public override SqlStatement Parse(SqlBuildStatement statement)
    {
        SqlUpdateStatement _update = new SqlUpdateStatement();
        var request = (UpdateBuildStatement)statement;

        ParseBuildParameters(request);

        if (!base.ParseClause(request, _update.Table, request.Table, SqlWhitespaceToken.Whitespace))
            throw new InvalidCastException("Missing 'Update' table.");

        // Set items are separated by a comma token, not whitespace.
        if (!base.ParseClause(request, _update.Set, request.Columns, new SqlCharacterToken(SqlCharacters.Comma)))
            throw new InvalidCastException("Missing 'Update' column.");

        base.ParseClause(request, _update.From, request.From, SqlWhitespaceToken.Whitespace);

        // Join items are parsed into the From clause too, after the From items.
        base.ParseClause(request, _update.From, request.Join, SqlWhitespaceToken.Whitespace);

        base.ParseClause(request, _update.Where, request.Where, SqlWhitespaceToken.Whitespace);

        return _update;
    }
}
