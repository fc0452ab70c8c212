/*
 * Gives the raw parser MySQL tokenizing: the constructor forwards its arguments to the base class,
 * and ParseTokens is the one override.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlRawBuilderParser : RawBuilderParser
{
    public MySqlRawBuilderParser(ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper) : base(factory, helper, typeMapper)
    {
    }

    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // ToList finishes reading the tokens before the using declaration disposes the tokenizer.
        return tokenizer.ToList();
    }
}
