/*
 * Reads a picture object: Parse builds a DwoPicture with its own expression manager and runs
 * TryParse, which first fills the shared base fields through ParseBaseProperty and then the
 * picture's own values. Filename, Height, Invert and Transparency go through ParseExprNode bound
 * to the picture's ExprManager, while FocusRectangle, OriginalSize, TabSequence and
 * TransparentColor are plain typed reads, and the Html group goes to ParseHtml.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoPictureParser : DwoBaseParser<IDwoPicture>, IDwNodeParser<IDwoPicture>
    {
        public override IDwoPicture Parse(string syntax)
        {
            var item = new DwoPicture(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoPicture node)
        {
            // The cast throws InvalidCastException for any other IDwoPicture implementation, since
            // the setters live on DwoPicture.
            var obj = (DwoPicture)node;
            // 设置对象静态属性
            ParseBaseProperty(syntaxTree, obj);

            // 设置对象 Filename
            obj.Filename = ParseExprNode<string>(syntaxTree.GetValue("Filename"), obj.ExprManager);

            // 设置对象 FocusRectangle
            obj.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");

            // 设置对象 Height
            obj.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), obj.ExprManager);

            // 设置对象 Html
            ParseHtml(syntaxTree, (DwHtml)obj.Html);

            // 设置对象 Invert
            obj.Invert = ParseExprNode<bool>(syntaxTree.GetValue("Invert"), obj.ExprManager);

            // 设置对象 OriginalSize
            obj.OriginalSize = syntaxTree.GetValue<bool>("OriginalSize");

            // 设置对象 TabSequence
            obj.TabSequence = syntaxTree.GetValue<short>("TabSequence");

            // 设置对象 Transparency
            obj.Transparency = ParseExprNode<short>(syntaxTree.GetValue("Transparency"), obj.ExprManager);

            // 设置对象 TransparentColor
            obj.TransparentColor = syntaxTree.GetValue<int>("TransparentColor");

            return true;
        }
    }
}
