/*
 * Gives subclasses a shared routine that fills a node's common base properties. It runs the
 * inherited DwoParser property parsing first, then reads the accessibility, border, enabled, width
 * and X/Y position properties, each as a typed expression on the node's expression manager.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

internal abstract class DwoBaseParser<TDwo> : DwoParser<TDwo>
    where TDwo : IDwNode<TDwo>
{
    protected void ParseBaseProperty(DwSyntaxTree tree, DwoBase<TDwo> property)
    {
        // Runs the inherited property parsing first, so wherever that call also sets one of the
        // properties below, the value read here wins.
        ParseDwoProperty(tree, property);

        property.AccessibleDescription = ParseExprNode<string>(tree.GetValue(nameof(IDwoReadOnlyBase.AccessibleDescription)), property.ExprManager);
        property.AccessibleName = ParseExprNode<string>(tree.GetValue(nameof(IDwoReadOnlyBase.AccessibleName)), property.ExprManager);
        property.AccessibleRole = ParseExprNode<DwAccessibleRole>(tree.GetValue(nameof(IDwoReadOnlyBase.AccessibleRole)), property.ExprManager);
        property.Border = ParseExprNode<DwBorderType>(tree.GetValue(nameof(IDwoReadOnlyBase.Border)), property.ExprManager);
        property.Enabled = ParseExprNode<bool>(tree.GetValue(nameof(IDwoReadOnlyBase.Enabled)), property.ExprManager);
        property.Width = ParseExprNode<int>(tree.GetValue(nameof(IDwoReadOnlyBase.Width)), property.ExprManager);
        property.X = ParseExprNode<int>(tree.GetValue(nameof(IDwoReadOnlyBase.X)), property.ExprManager);
        property.Y = ParseExprNode<int>(tree.GetValue(nameof(IDwoReadOnlyBase.Y)), property.ExprManager);
    }
}
