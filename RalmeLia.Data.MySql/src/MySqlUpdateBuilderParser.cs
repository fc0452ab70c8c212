/*
 * Gives the update parser MySQL tokenizing: the constructor hands factory, helper and type mapper
 * to the base class, and only ParseTokens is overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlUpdateBuilderParser : UpdateBuilderParser
{
    public MySqlUpdateBuilderParser(ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper
    )
        : base(factory, helper, typeMapper)
    {
    }

    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // All tokens go into a list before the tokenizer is disposed, since a lazy sequence would
        // be read only after disposal.
        return tokenizer.ToList();
    }
}
