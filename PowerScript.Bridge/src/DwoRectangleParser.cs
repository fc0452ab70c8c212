/*
 * Reads a rectangle object: Parse creates a DwoRectangle with a fresh expression manager and
 * TryParse fills it, first with the line-base fields from ParseLineBaseProperty, then Brush and
 * Pen through their own helpers, and last Height, Width, X and Y as expression values bound to the
 * rectangle's ExprManager. TryParse reports success unconditionally.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoRectangleParser : DwoLineBaseParser<IDwoRectangle>, IDwNodeParser<IDwoRectangle>
    {
        public override IDwoRectangle Parse(string syntax)
        {
            var item = new DwoRectangle(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoRectangle node)
        {
            var obj = (DwoRectangle)node;
            // 设置对象静态属性
            ParseLineBaseProperty(syntaxTree, obj);

            // 设置对象 Brush
            ParseBrush(syntaxTree, (DwBrush)obj.Brush);

            // 设置对象 Height
            obj.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), obj.ExprManager);

            // 设置对象 Pen
            ParsePen(syntaxTree, (DwPen)obj.Pen);

            // 设置对象 Width
            obj.Width = ParseExprNode<int>(syntaxTree.GetValue("Width"), obj.ExprManager);

            // 设置对象 X
            obj.X = ParseExprNode<int>(syntaxTree.GetValue("X"), obj.ExprManager);

            // 设置对象 Y
            obj.Y = ParseExprNode<int>(syntaxTree.GetValue("Y"), obj.ExprManager);

            return true;
        }
    }
}
