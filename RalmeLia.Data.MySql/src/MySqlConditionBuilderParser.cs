/*
 * Gives the condition parser MySQL tokenizing: constructor arguments pass unchanged to the base
 * class, and only ParseTokens is overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.MySql;

internal class MySqlConditionBuilderParser : ConditionBuilderParser
{
    public MySqlConditionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper,
        ITypeMapper typeMapper) : base(factory, helper, typeMapper)
    {
    }


    protected override IEnumerable<SqlToken> ParseTokens(string rawString)
    {
        using ISqlTokenizer tokenizer = new MySqlTokenizer(rawString, _helper);

        // ToList reads every token before the using declaration disposes the tokenizer at method
        // exit.
        return tokenizer.ToList();
    }
}
