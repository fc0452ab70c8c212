/*
 * Gives the query parser MySQL tokenizing: the constructor only forwards factory, helper and
 * mapper to the base class, and ParseTokens is overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlQueryBuilderParser : QueryBuilderParser
{
    public MySqlQueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper mapper)
        : base(factory, helper, mapper)
    {
    }

    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // The tokens are read eagerly, because the tokenizer is disposed as soon as this method
        // returns.
        return tokenizer.ToList();
    }
}
