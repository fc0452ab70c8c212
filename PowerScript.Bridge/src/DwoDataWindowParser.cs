/*
 * Fills the DataWindow-level node from a parsed syntax tree. Parse creates a DwoDataWindow with a
 * new expression manager and passes it to the text overload of TryParse. The tree overload sets
 * top-level keys and delegates nested blocks (picture, print with its margin, paper and preview,
 * label, richText) to helpers that write into sub-objects the node already owns. Only
 * HideGrayLine, HtmlDw and Pointer go through ParseExprNode, and several numeric keys are cast
 * straight to enums.
 */
using DallaVo.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Numerics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// 解析 dwo 对象中的DataWindow 对象信息
    /// </summary>
    internal class DwoDataWindowParser : DwoParser<IDwoDataWindow>, IDwNodeParser<IDwoDataWindow>
    {
        /// <summary>
        /// 解析Dwo文本
        /// </summary>
        /// <param name="syntax"></param>
        /// <returns></returns>
        public override IDwoDataWindow Parse(string syntax)
        {
            // Returns the new node without checking the bool that TryParse reports.
            var dwoDataWindow = new DwoDataWindow(new DwExpressionManager(null));
            this.TryParse(syntax, dwoDataWindow);
            return dwoDataWindow;
        }

        /// <summary>
        /// 解析Dwo节点信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoDataWindow node)
        {
            // node must be a DwoDataWindow or the cast throws; the method returns true on every
            // path that does not throw.
            var dwoDataWindow = (DwoDataWindow)node;
            // BrushMode is read as a short and then cast to DwBrushModeType. An enum cast keeps
            // any number, defined member or not, so 9 in the syntax is stored as 9.
            var brushMode = syntaxTree.GetValue<short>("BrushMode");
            dwoDataWindow.BrushMode = (DwBrushModeType)brushMode;
            dwoDataWindow.Color = syntaxTree.GetValue<int>("Color");
            ParseGradient(syntaxTree, (DwGradient)dwoDataWindow.Gradient);
            // Grid, Row and Selected are set directly on the node's sub-objects, with no cast to a
            // concrete type.
            dwoDataWindow.Grid.ColumnMove = syntaxTree.GetValue<bool>("Grid", "ColumnMove");
            // Lines is read as int and then cast to DwGridLineType with no range check.
            dwoDataWindow.Grid.Lines = (DwGridLineType)syntaxTree.GetValue<int>("Grid", "Lines");
            // These three top-level keys may hold expressions and are bound to the data window's
            // ExprManager.
            dwoDataWindow.HideGrayLine = this.ParseExprNode<bool>(syntaxTree.GetValue("HideGrayLine"), dwoDataWindow.ExprManager);
            dwoDataWindow.HtmlDw = this.ParseExprNode<bool>(syntaxTree.GetValue("HtmlDw"), dwoDataWindow.ExprManager);
            this.ParseLabel(syntaxTree, (DwLabel)dwoDataWindow.Label);
            this.ParsePicture(syntaxTree, (DwPicture)dwoDataWindow.Picture);
            dwoDataWindow.Pointer = this.ParseExprNode<string>(syntaxTree.GetValue("Pointer"), dwoDataWindow.ExprManager);
            // Print is passed through its interface; only its Preview sub-object is later cast to
            // a concrete type.
            this.ParsePrint(syntaxTree, dwoDataWindow.Print);
            // Processing, like BrushMode, is read as a short and cast to an enum without checking
            // that the value is defined.
            var processing = syntaxTree.GetValue<short>("Processing");
            dwoDataWindow.Processing = (DwStyle)processing;
            this.ParseRichText(syntaxTree, (DwRichText)dwoDataWindow.RichText);
            dwoDataWindow.Row.Resize = syntaxTree.GetValue<bool>("Row", "Resize");
            dwoDataWindow.Rows_Per_Detail = syntaxTree.GetValue<int>("Rows_Per_Detail");
            dwoDataWindow.Selected.Mouse = syntaxTree.GetValue<bool>("Selected", "Mouse");
            dwoDataWindow.ShowBackColorOnXP = syntaxTree.GetValue<bool>("ShowBackColorOnXP");
            dwoDataWindow.Timer_Interval = syntaxTree.GetValue<int>("Timer_Interval");
            dwoDataWindow.Transparency = syntaxTree.GetValue<short>("Transparency");
            // Units is cast from a short in the same way, so any number is accepted.
            dwoDataWindow.Units = (DwUnits)syntaxTree.GetValue<short>("Units");
            return true;
        }

        /// <summary>
        /// 解析DataWindow图片信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="picture"></param>
        protected void ParsePicture(DwSyntaxTree syntaxTree, DwPicture picture)
        {
            // Clip and Scale values sit two levels below the picture block, so each read uses a
            // three-part key path.
            picture.Clip.Buttom = syntaxTree.GetValue<short>("picture", "Clip", "Buttom");
            picture.Clip.Left = syntaxTree.GetValue<short>("picture", "Clip", "Left");
            picture.Clip.Right = syntaxTree.GetValue<short>("picture", "Clip", "Right");
            picture.Clip.Top = syntaxTree.GetValue<short>("picture", "Clip", "Top");
            // File stays a raw string, while Mode is converted to DwPictureModel.
            picture.File = syntaxTree.GetValue("picture", "File");
            picture.Mode = syntaxTree.GetValue<DwPictureModel>("picture", "Mode");
            picture.Scale.X = syntaxTree.GetValue<short>("picture", "Scale", "X");
            picture.Scale.Y = syntaxTree.GetValue<short>("picture", "Scale", "Y");
            picture.Tranparency = syntaxTree.GetValue<short>("picture", "Tranparency");
        }

        /// <summary>
        /// 解析DataWindow打印信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="print"></param>
        protected void ParsePrint(DwSyntaxTree syntaxTree, IDwPrint print)
        {
            print.Background = syntaxTree.GetValue<bool>("print", "Background");
            print.Buttons = syntaxTree.GetValue<bool>("print", "Buttons");
            print.CanUseDefaultPrinter = syntaxTree.GetValue<bool>("print", "CanUseDefaultPrinter");
            print.ClipText = syntaxTree.GetValue<bool>("print", "ClipText");
            print.Collate = syntaxTree.GetValue<bool>("print", "Collate");
            // Columns and Columns.Width are separate keys. The first is the block's own value read
            // as ushort, and the second is a nested int; CustomPage works the same way with two
            // nested keys.
            print.Columns = syntaxTree.GetValue<ushort>("print", "Columns");
            print.ColumnsWidth = syntaxTree.GetValue<int>("print", "Columns", "Width");
            print.CustomPageLength = syntaxTree.GetValue<int>("print", "CustomPage", "Length");
            print.CustomPageWidth = syntaxTree.GetValue<int>("print", "CustomPage", "Width");
            print.DocumentName = syntaxTree.GetValue("print", "DocumentName");
            // Margin, paper and preview sit under the print block and are read by their own
            // helpers, which receive the sub-objects the print object holds.
            this.ParsePrintMargin(syntaxTree, print.Margin);
            print.Orientation = syntaxTree.GetValue<DwPrintOrientation>("print", "Orientation");
            print.OverridePrintJob = syntaxTree.GetValue<bool>("print", "OverridePrintJob");
            this.ParsePrintPaper(syntaxTree, print.Paper);
            this.ParsePrintPreview(syntaxTree, (DwPrintPreview)print.Preview);
            print.PrinterName = syntaxTree.GetValue("print", "PrinterName");
            print.Prompt = syntaxTree.GetValue<bool>("print", "Prompt");
        }

        /// <summary>
        /// 解析DataWindow打印边距信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="margin"></param>
        protected void ParsePrintMargin(DwSyntaxTree syntaxTree, IDwPrintMargin margin)
        {
            // Margin sides are read from the Print.margin.* paths, each as an int.
            margin.Bottom = syntaxTree.GetValue<int>("Print", "margin", "Bottom");
            margin.Left = syntaxTree.GetValue<int>("Print", "margin", "Left");
            margin.Right = syntaxTree.GetValue<int>("Print", "margin", "Right");
            margin.Top = syntaxTree.GetValue<int>("Print", "margin", "Top");
        }

        /// <summary>
        /// 解析DataWindow打印纸张属性
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="paper"></param>
        protected void ParsePrintPaper(DwSyntaxTree syntaxTree, IDwPrintPaper paper)
        {
            // Size and Source convert directly to their enum types.
            paper.Size = syntaxTree.GetValue<DwPrintPaperSize>("Print", "paper", "Size");
            paper.Source = syntaxTree.GetValue<DwPrintPaperSource>("Print", "paper", "Source");
        }

        /// <summary>
        /// 解析DataWindow打印预览属性
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="preview"></param>
        protected void ParsePrintPreview(DwSyntaxTree syntaxTree, DwPrintPreview preview)
        {
            // preview has both its own value and nested keys. Value comes from Print.preview
            // itself, and the three flags come from the keys below it.
            preview.Value = syntaxTree.GetValue<bool>("Print", "preview");
            preview.Background = syntaxTree.GetValue<bool>("Print", "preview", "Background");
            preview.Buttons = syntaxTree.GetValue<bool>("Print", "preview", "Buttons");
            preview.Outline = syntaxTree.GetValue<bool>("Print", "preview", "Outline");
        }
        
        
        /// <summary>
        /// 解析DataWindow标签信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="label"></param>
        protected void ParseLabel(DwSyntaxTree syntaxTree, DwLabel label)
        {
            // Columns and Rows each have a nested Spacing key that is read separately; Height and
            // Width are read as shorts.
            label.Columns = syntaxTree.GetValue<int>("label", "Columns");
            label.ColumnsSpacing = syntaxTree.GetValue<int>("label", "Columns", "Spacing");
            label.Height = syntaxTree.GetValue<short>("label", "Height");
            // Name is kept as the raw string from the tree.
            label.Name = syntaxTree.GetValue("label", "Name");
            label.Rows = syntaxTree.GetValue<int>("label", "Rows");
            label.RowsSpacing = syntaxTree.GetValue<int>("label", "Rows", "Spacing");
            label.Sheet = syntaxTree.GetValue<bool>("label", "Sheet");
            label.TopDown = syntaxTree.GetValue<bool>("label", "TopDown");
            label.Width = syntaxTree.GetValue<short>("label", "Width");
        }

        /// <summary>
        /// 解析DataWindow富文本属性
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="richText"></param>
        private void ParseRichText(DwSyntaxTree syntaxTree, DwRichText richText)
        {
            // Every richText key is a plain value: BackColor and InputFieldBackColor are int, and
            // the rest are bool.
            richText.BackColor = syntaxTree.GetValue<int>("richText", "BackColor");
            richText.ControlCharsVisible = syntaxTree.GetValue<bool>("richText", "ControlCharsVisible");
            richText.DisplayOnly = syntaxTree.GetValue<bool>("richText", "DisplayOnly");
            richText.HeaderFooter = syntaxTree.GetValue<bool>("richText", "HeaderFooter");
            richText.InputFieldBackColor = syntaxTree.GetValue<int>("richText", "InputFieldBackColor");
            richText.InputFieldNamesVisible = syntaxTree.GetValue<bool>("richText", "InputFieldNamesVisible");
            richText.InputFieldVisible = syntaxTree.GetValue<bool>("richText", "InputFieldVisible");
            richText.PictureFrame = syntaxTree.GetValue<bool>("richText", "PictureFrame");
            richText.PopMenu = syntaxTree.GetValue<bool>("richText", "PopMenu");
            richText.ReadOnly = syntaxTree.GetValue<bool>("richText", "ReadOnly");
            richText.ReturnsVisible = syntaxTree.GetValue<bool>("richText", "ReturnsVisible");
            richText.RulerBar = syntaxTree.GetValue<bool>("richText", "RulerBar");
            richText.SpacesVisible = syntaxTree.GetValue<bool>("richText", "SpacesVisible");
            richText.TabBar = syntaxTree.GetValue<bool>("richText", "TabBar");
            richText.TabsVisible = syntaxTree.GetValue<bool>("richText", "TabsVisible");
            richText.ToolBar = syntaxTree.GetValue<bool>("richText", "ToolBar");
            richText.WordWrap = syntaxTree.GetValue<bool>("richText", "WordWrap");
        }
    }
}
