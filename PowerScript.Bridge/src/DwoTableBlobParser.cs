/*
 * Reads a table blob object: Parse builds a DwoTableBlob with its own expression manager, and
 * TryParse fills the base fields through ParseBaseProperty before the blob's own values. Table,
 * ClientName, Height, KeyClause, OLEClass and Template are read through ParseExprNode bound to the
 * blob's ExprManager, while ID, FocusRectangle, FileType, TabSequence and the Height AutoSize flag
 * are plain typed reads.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwoTableBlobParser : DwoBaseParser<IDwoTableBlob>, IDwNodeParser<IDwoTableBlob>
    {
        public override IDwoTableBlob Parse(string syntax)
        {
            var item = new DwoTableBlob(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoTableBlob node)
        {
            // The cast throws InvalidCastException for other IDwoTableBlob implementations.
            var obj = (DwoTableBlob)node;
            // 设置对象静态属性
            ParseBaseProperty(syntaxTree, obj);

            // 设置对象 Table
            obj.Table = ParseExprNode<string>(syntaxTree.GetValue("Table"), obj.ExprManager);

            // 设置对象 ClientName
            obj.ClientName = ParseExprNode<string>(syntaxTree.GetValue("ClientName"), obj.ExprManager);

            // 设置 DwoControlBase Height
            obj.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), obj.ExprManager);

            // 设置对象 ID
            obj.ID = syntaxTree.GetValue<short>("ID");

            // 设置对象 KeyClause
            obj.KeyClause = ParseExprNode<string>(syntaxTree.GetValue("KeyClause"), obj.ExprManager);

            // 设置对象 OLEClass
            obj.OLEClass = ParseExprNode<string>(syntaxTree.GetValue("OLEClass"), obj.ExprManager);

            // 设置对象 Template
            obj.Template = ParseExprNode<string>(syntaxTree.GetValue("Template"), obj.ExprManager);

            // 设置对象 FocusRectangle
            obj.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");

            // 设置对象 FileType
            obj.FileType = syntaxTree.GetValue<DwFileType>("FileType");

            // 设置对象 TabSequence
            obj.TabSequence = syntaxTree.GetValue<short>("TabSequence");

            // 设置对象 HeightAutoSize
            obj.HeightAutoSize = syntaxTree.GetValue<bool>("Height", "AutoSize");

            // Success is reported without checking whether any key was present.
            return true;
        }
    }
}
