/*
 * Fills a line node: the shared line properties and background first, then the pen and the four
 * coordinates.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoLineParser : DwoLineBaseParser<IDwoLine>, IDwNodeParser<IDwoLine>
    {
        public override IDwoLine Parse(string syntax)
        {
            // The bool from TryParse is discarded, and the line is returned either way.
            var line = new DwoLine(new DwExpressionManager(null));
            TryParse(syntax, line);
            return line;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoLine node)
        {
            var property = (DwoLine)node;
            ParseLineBaseProperty(syntaxTree, property);
            ParsePen(syntaxTree, (DwPen)property.Pen);
            // Each coordinate is parsed as int against the line's expression manager, so any of
            // them can be an expression.
            property.X1 = ParseExprNode<int>(syntaxTree.GetValue("X1"), property.ExprManager, false);
            property.X2 = ParseExprNode<int>(syntaxTree.GetValue("X2"), property.ExprManager, false);
            property.Y1 = ParseExprNode<int>(syntaxTree.GetValue("Y1"), property.ExprManager, false);
            property.Y2 = ParseExprNode<int>(syntaxTree.GetValue("Y2"), property.ExprManager, false);
            return true;
        }
    }
}
