/*
 * Fills a group box node. Parse creates a DwoGroupBox with a new expression manager and passes the
 * text on. TryParse reads the shared text-control properties and then the box-specific keys.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoGroupBoxParser : DwoControlBaseParser<IDwoGroupBox>, IDwNodeParser<IDwoGroupBox>
    {
        public override IDwoGroupBox Parse(string syntax)
        {
            var groupBox = new DwoGroupBox(new DwExpressionManager(null));
            TryParse(syntax, groupBox);
            return groupBox;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoGroupBox node)
        {
            // Only the concrete DwoGroupBox passes this cast. RightToLeft is a plain flag, while
            // Border, Height, Text and Width may be expressions.
            var property = (DwoGroupBox)node;
            ParseTextControlProperty(syntaxTree, property);
            property.Border = ParseExprNode<DwBorderType>(syntaxTree.GetValue("Border"), property.ExprManager, false);
            property.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), property.ExprManager, false);
            property.RightToLeft = syntaxTree.GetValue<bool>("RightToLeft");
            property.Text = ParseExprNode<string>(syntaxTree.GetValue("Text"), property.ExprManager, false);
            property.Width = ParseExprNode<int>(syntaxTree.GetValue("Width"), property.ExprManager, false);
            return true;
        }
    }
}
