/*
 * Keeps a statement as written: every token goes into SqlRaw in input order, whitespace included,
 * and each parameter token is also indexed by name. A name seen again still goes into SqlRaw, but
 * the index keeps the first token with that name.
 */
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlRawStatementParser : SqlStatementParser
{
    #region Constructors
    public SqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) :
        base(factory, helper)
    { }
    #endregion

    public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
    {
        _isClause = isClause;
        SqlRawStatement statement = new();

        #region Parse
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlParameterToken parameter &&!statement.Parameters.ContainsKey(parameter.Name))
            {   
                statement.Parameters.Add(parameter.Name, parameter);
            }

            statement.SqlRaw.Add(tokenizer.Current);
        }
        #endregion

        return statement;
    }
}
