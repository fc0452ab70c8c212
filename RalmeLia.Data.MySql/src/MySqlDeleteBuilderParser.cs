/*
 * Gives the delete parser MySQL tokenizing: factory, helper and type mapper go straight to the
 * base class, and only ParseTokens is overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlDeleteBuilderParser : DeleteBuilderParser
{
    public MySqlDeleteBuilderParser(ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper
    ) : base(factory, helper, typeMapper)
    {
    }


    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // The list is built eagerly, so the tokens are read before the tokenizer is disposed on
        // return.
        return tokenizer.ToList();
    }
}
