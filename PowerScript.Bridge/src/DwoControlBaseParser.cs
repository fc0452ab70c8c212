/*
 * Base parser for DataWindow controls that display text. Its single helper applies the properties
 * these controls share, and the column and compute parsers call it before reading their own keys.
 */
using DallaVo.Data;
using System.Numerics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// DWON节点基类
    /// </summary>
    /// <typeparam name="TDwo"></typeparam>
    internal abstract class DwoControlBaseParser<TDwo> : DwoParser<TDwo> where TDwo: IDwNode<TDwo>
    {
        /// <summary>
        /// 解析文本属性信息
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="property"></param>
        protected void ParseTextControlProperty(DwSyntaxTree tree, DwoControlBase<TDwo> property)
        {
            // Generic node properties are applied first. The remaining keys are read from the top
            // level of the tree, each expression-capable one bound to the control's own
            // ExprManager, and Font is parsed with a null third argument.
            ParseDwoProperty(tree, property);
            property.AccessibleDescription = this.ParseExprNode<string>(tree.GetValue("AccessibleDescription"), property.ExprManager);
            property.AccessibleName = this.ParseExprNode<string>(tree.GetValue("AccessibleName"), property.ExprManager);
            property.AccessibleRole = this.ParseExprNode<DwAccessibleRole>(tree.GetValue("AccessibleRole"), property.ExprManager);
            ParseBackground(tree, (DwBackground)property.Background);

            property.Color = this.ParseExprNode<int>(tree.GetValue("Color"), property.ExprManager);

            ParseFont(tree, (DwFont)property.Font, null);
            property.Transparency = this.ParseExprNode<short>(tree.GetValue("Transparency"), property.ExprManager);
            property.X = this.ParseExprNode<int>(tree.GetValue("X"), property.ExprManager);
            property.Y = this.ParseExprNode<int>(tree.GetValue("Y"), property.ExprManager);
        }
    }
}
