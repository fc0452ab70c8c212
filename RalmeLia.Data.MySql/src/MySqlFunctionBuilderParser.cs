/*
 * Gives the function parser MySQL tokenizing: the constructor forwards its three arguments to the
 * base class, and only ParseTokens changes.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlFunctionBuilderParser : FunctionBuilderParser
{
    public MySqlFunctionBuilderParser(
        ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper) : base(factory, helper, typeMapper)
    {
    }


    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // ToList drains the tokenizer now, while it is still undisposed, because the using
        // declaration disposes it when the method returns.
        return tokenizer.ToList();
    }
}
