/*
 * Supplies the base literal visitor with the token types of the DataWindow grammar, so it can tell
 * which kind of constant a literal token holds. This covers integer, float, double, decimal,
 * string, date, time and the two boolean keywords.
 */
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwLiteralExpressionVisitor<T>(IServiceProvider services) : LiteralExpressionVisitor<T, DataWindowParser.LiteralContext>(services)
{
    /// <summary>
    /// These are token types from the generated DataWindow parser that map literal tokens to value
    /// types.
    /// </summary>
    protected override int TypeInteger => DataWindowParser.TOKEN_CONST_INTEGER;
    protected override int TypeFloat => DataWindowParser.TOKEN_CONST_FLOAT;
    protected override int TypeDouble => DataWindowParser.TOKEN_CONST_DOUBLE;
    protected override int TypeDecimal => DataWindowParser.TOKEN_CONST_DECIMAL;
    protected override int TypeString => DataWindowParser.TOKEN_CONST_STRING;
    protected override int TypeDate => DataWindowParser.TOKEN_CONST_DATE;
    protected override int TypeTime => DataWindowParser.TOKEN_CONST_TIME;
    /// <summary>
    /// True and false come from keyword tokens rather than constant tokens, but they are mapped the
    /// same way.
    /// </summary>
    protected override int TypeTrue => DataWindowParser.TOKEN_KEY_TRUE;
    protected override int TypeFalse => DataWindowParser.TOKEN_KEY_FALSE;
}
