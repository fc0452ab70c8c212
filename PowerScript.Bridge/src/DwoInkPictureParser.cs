/*
 * Fills an ink picture node. After the shared base properties it reads the background image, the
 * height, the ink and ink-picture settings, the key clause and the table. ParseInkPic fills the
 * existing InkPic object in place under the inkPic prefix, reading each setting as a fixed typed
 * value.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoInkPictureParser : DwoBaseParser<IDwoInkPicture>, IDwNodeParser<IDwoInkPicture>
    {
        public override IDwoInkPicture Parse(string syntax)
        {
            var inkPicture = new DwoInkPicture(new DwExpressionManager(null));
            TryParse(syntax, inkPicture);
            return inkPicture;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoInkPicture node)
        {
            var property = (DwoInkPicture)node;
            ParseBaseProperty(syntaxTree, property);
            // BackImage is kept as the raw string from the tree and is not parsed as an
            // expression.
            property.BackImage = syntaxTree.GetValue("BackImage");
            property.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), property.ExprManager, false);
            // Ink and InkPic are filled in place rather than replaced, so the node must already
            // hold both objects.
            ParseInk(syntaxTree, (DwInk)property.Ink);
            ParseInkPic(syntaxTree, (DwInkPic)property.InkPic);
            property.KeyClause = ParseExprNode<string>(syntaxTree.GetValue("KeyClause"), property.ExprManager, false);
            property.Table = ParseExprNode<string>(syntaxTree.GetValue("Table"), property.ExprManager, false);
            return true;
        }
        /// <summary>
        /// Every key here uses the lowercase prefix inkPic, for example (inkPic, EraserWidth) read
        /// as ushort. None goes through the expression manager, so these settings cannot hold
        /// expressions.
        /// </summary>
        private void ParseInkPic(DwSyntaxTree tree, DwInkPic inkPic)
        {
            inkPic.AutoErase = tree.GetValue<bool>("inkPic", "AutoErase");
            inkPic.BackColor = tree.GetValue<int>("inkPic", "BackColor");
            inkPic.CollectionMode = tree.GetValue<DwInkCollectionMode>("inkPic", "CollectionMode");
            inkPic.DynamicRendering = tree.GetValue<bool>("inkPic", "DynamicRendering");
            inkPic.EditMode = tree.GetValue<DwInkEditMode>("inkPic", "EditMode");
            inkPic.EraserMode = tree.GetValue<DwInkEraserMode>("inkPic", "EraserMode");
            inkPic.EraserWidth = tree.GetValue<ushort>("inkPic", "EraserWidth");
            inkPic.HighContrastInk = tree.GetValue<bool>("inkPic", "HighContrastInk");
            inkPic.InkEnabled = tree.GetValue<bool>("inkPic", "InkEnabled");
            inkPic.MarginX = tree.GetValue<ushort>("inkPic", "MarginX");
            inkPic.MarginY = tree.GetValue<ushort>("inkPic", "MarginY");
            inkPic.PictureSizeMode = tree.GetValue<DwInkPictureSizeMode>("inkPic", "PictureSizeMode");
        }
    }
}
