/*
 * Reads a rounded rectangle object: Parse creates a DwoRoundRectangle with its own expression
 * manager, and TryParse first fills the line-base fields with ParseLineBaseProperty, then Brush
 * and Pen through their own helpers. EllipseHeight, EllipseWidth, Height, Width, X and Y are read
 * as expression values bound to the object's ExprManager, and success is reported whatever the
 * tree holds.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoRoundRectangleParser : DwoLineBaseParser<IDwoRoundRectangle>, IDwNodeParser<IDwoRoundRectangle>
    {
        public override IDwoRoundRectangle Parse(string syntax)
        {
            var item = new DwoRoundRectangle(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoRoundRectangle node)
        {
            // The cast to DwoRoundRectangle throws InvalidCastException for any other
            // IDwoRoundRectangle implementation.
            var obj = (DwoRoundRectangle)node;
            // 设置对象静态属性
            ParseLineBaseProperty(syntaxTree, obj);

            // 设置对象 Brush
            ParseBrush(syntaxTree, (DwBrush)obj.Brush);

            // 设置对象 EllipseHeight
            obj.EllipseHeight = ParseExprNode<int>(syntaxTree.GetValue("EllipseHeight"), obj.ExprManager);

            // 设置对象 EllipseWidth
            obj.EllipseWidth = ParseExprNode<int>(syntaxTree.GetValue("EllipseWidth"), obj.ExprManager);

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
