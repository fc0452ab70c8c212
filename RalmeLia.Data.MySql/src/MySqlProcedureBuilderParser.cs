/*
 * Gives the procedure parser MySQL tokenizing: the constructor passes its arguments to the base
 * class unchanged, and only ParseTokens is overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlProcedureBuilderParser : ProcedureBuilderParser
{
    public MySqlProcedureBuilderParser(
        ISqlStatementFactory factory,
        ISqlGenerationHelper helper,
        ITypeMapper typeMapper
    ) : base(factory, helper, typeMapper)
    {
    }

    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // ToList copies out every token before the tokenizer is disposed at the end of this
        // method.
        return tokenizer.ToList();
    }
}
