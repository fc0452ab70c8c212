/*
 * Joins the text of the remaining tokens into one string and wraps it as the single SqlStringToken
 * of a SqlProcedureStatement. A token of type None discards the text gathered so far and restarts
 * from that token's own text. When nothing is gathered, the method returns null instead of an
 * empty statement.
 */
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlProcedureStatementParser : SqlStatementParser
{
    #region Constructors
    public SqlProcedureStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) :
        base(factory, helper)
    { }
    #endregion

    public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
    {        
        SqlProcedureStatement statement = null;
        string statementText = string.Empty;

        #region Parse
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current.Type != SqlTokenType.None)
            {
                statementText += tokenizer.Current.Text;
            }
            else
            {
                statementText = tokenizer.Current.Text;
            }
        }

        if (string.IsNullOrEmpty(statementText) == false)
        { 
            statement = new SqlProcedureStatement();
            statement.Procedure.Add(new SqlStringToken(statementText));
        }
        #endregion

        return statement;
    }
}
