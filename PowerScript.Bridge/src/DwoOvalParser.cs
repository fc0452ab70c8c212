/*
 * Fills an oval node: the shared line properties, then the brush and pen, then size and position.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoOvalParser : DwoLineBaseParser<IDwoOval>, IDwNodeParser<IDwoOval>
    {
        public override IDwoOval Parse(string syntax)
        {
            var oval = new DwoOval(new DwExpressionManager(null));
            TryParse(syntax, oval);
            return oval;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoOval node)
        {
            var property = (DwoOval)node;
            ParseLineBaseProperty(syntaxTree, property);
            // Brush and Pen are filled in place through the base helpers, which read under the
            // brush and pen prefixes. Height, Width, X and Y may be expressions.
            ParseBrush(syntaxTree, (DwBrush)property.Brush);
            property.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), property.ExprManager, false);
            ParsePen(syntaxTree, (DwPen)property.Pen);
            property.Width = ParseExprNode<int>(syntaxTree.GetValue("Width"), property.ExprManager, false);
            property.X = ParseExprNode<int>(syntaxTree.GetValue("X"), property.ExprManager, false);
            property.Y = ParseExprNode<int>(syntaxTree.GetValue("Y"), property.ExprManager, false);
            return true;
        }
    }
}
