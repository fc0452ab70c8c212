/*
 * Gives the insert parser MySQL tokenizing: the constructor forwards its arguments to the base
 * class, and ParseTokens is the only override.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlInsertBuilderParser : InsertBuilderParser
{
    public MySqlInsertBuilderParser(
        ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper
    ) : base(factory, helper, typeMapper)
    {
    }


    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // The tokens are materialized before the using declaration disposes the tokenizer, so
        // callers never enumerate a disposed tokenizer.
        return tokenizer.ToList();
    }
}
