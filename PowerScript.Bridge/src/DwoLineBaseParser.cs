/*
 * Base for line-drawn shapes. It supplies the shared step that fills common properties and the
 * background. It also provides helpers that read pen and brush settings, under fixed pen and brush
 * prefixes, into objects the caller passes in.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal abstract class DwoLineBaseParser<TDwo> : DwoParser<TDwo> where TDwo : IDwNode<TDwo>
    {
        protected void ParseLineBaseProperty(DwSyntaxTree tree, DwoLineBase<TDwo> property)
        {
            ParseDwoProperty(tree, property);
            ParseBackground(tree, (DwBackground)property.Background);
        }
        protected void ParsePen(DwSyntaxTree tree, DwPen pen)
        {
            // Pen width is parsed as ushort, so it cannot be negative; color and style may be
            // expressions.
            pen.Color = ParseExprNode<int>(tree.GetValue("pen", "Color"), pen.ExprManager, false);
            pen.Style = ParseExprNode<DwLineStyle>(tree.GetValue("pen", "Style"), pen.ExprManager, false);
            pen.Width = ParseExprNode<ushort>(tree.GetValue("pen", "Width"), pen.ExprManager, false);
        }
        protected void ParseBrush(DwSyntaxTree tree, DwBrush brush)
        {
            brush.Color = ParseExprNode<int>(tree.GetValue("brush", "Color"), brush.ExprManager, false);
            brush.Hatch = ParseExprNode<DwBrushHatchType>(tree.GetValue("brush", "Hatch"), brush.ExprManager, false);
        }
    }
}
