using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;

namespace DallaVo.Data;

internal class DwLiteralExpressionVisitor<T>(IServiceProvider services) : LiteralExpressionVisitor<T, DataWindowParser.LiteralContext>(services)
{
    /// <summary>
    /// These are token type numbers from the generated DataWindow parser that map literal tokens to
    /// value types; they must match the grammar's token numbering.
    /// </summary>
    protected override int TypeInteger => 56;
    protected override int TypeFloat => 57;
    protected override int TypeDouble => 59;
    protected override int TypeDecimal => 58;
    protected override int TypeString => 23;
    protected override int TypeDate => 60;
    protected override int TypeTime => 61;
    protected override int TypeTrue => 49;
    protected override int TypeFalse => 50;
}
