/*
 * Reads a text object: Parse builds a DwoText with its own expression manager, and TryParse first
 * fills the shared text-control fields through ParseTextControlProperty, then the text's own
 * values. Alignment, Border, Enabled, Height, Text and Width are expression values bound to the
 * text's ExprManager; FocusRectangle, TabSequence and the Height AutoSize flag are plain typed
 * reads, and the Html group goes through ParseHtml.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoTextParser : DwoControlBaseParser<IDwoText>, IDwNodeParser<IDwoText>
    {
        public override IDwoText Parse(string syntax)
        {
            var item = new DwoText(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoText node)
        {
            var obj = (DwoText)node;
            // 设置对象静态属性
            ParseTextControlProperty(syntaxTree, obj);

            // 设置对象 Alignment
            obj.Alignment = ParseExprNode<DwAlignmentType>(syntaxTree.GetValue("Alignment"), obj.ExprManager);

            // 设置对象 Border
            obj.Border = ParseExprNode<DwBorderType>(syntaxTree.GetValue("Border"), obj.ExprManager);

            // 设置对象 Enabled
            obj.Enabled = ParseExprNode<bool>(syntaxTree.GetValue("Enabled"), obj.ExprManager);

            // 设置对象 FocusRectangle
            obj.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");

            // 设置对象 Height
            obj.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), obj.ExprManager);

            // 设置对象 HeightAutoSize
            obj.HeightAutoSize = syntaxTree.GetValue<bool>("Height", "AutoSize");

            // 设置对象 Html
            ParseHtml(syntaxTree, (DwHtml)obj.Html);

            // 设置对象 TabSequence
            obj.TabSequence = syntaxTree.GetValue<short>("TabSequence");

            // 设置对象 Text
            obj.Text = ParseExprNode<string>(syntaxTree.GetValue("Text"), obj.ExprManager);

            // 设置对象 Width
            obj.Width = ParseExprNode<int>(syntaxTree.GetValue("Width"), obj.ExprManager);

            // Returns true whatever the tree holds, so callers can't tell from the result whether
            // any key was found.
            return true;
        }
    }
}
