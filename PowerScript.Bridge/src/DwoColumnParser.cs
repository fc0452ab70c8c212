/*
 * Fills a DataWindow column node from a parsed syntax tree. Parse creates a DwoColumn with a new
 * expression manager and passes it to the TryParse overload that takes text. The tree overload
 * first applies the properties shared by text controls. It then reads the column's own top-level
 * keys and hands each nested block to a helper (checkBox, criteria, edit, editMask, dddw, ddlb,
 * radioButtons, richEdit, html, ink, inkEdit). Each helper writes into the sub-object the column
 * already holds. Keys that may hold expressions go through ParseExprNode with an expression
 * manager, and the rest are read as plain typed values.
 */
using DallaVo.Data;
using System;
using System.Numerics;

namespace PowerScript.Bridge
{
    /// <summary>
    /// 解析 dwo 对象中的Column
    /// </summary>
    internal class DwoColumnParser : DwoControlBaseParser<IDwoColumn>, IDwNodeParser<IDwoColumn>
    {
        /// <summary>
        /// Builds a fresh column whose expression manager is created with a null argument, lets the
        /// text overload of TryParse fill it, and returns it; the bool that TryParse returns is not
        /// looked at here, so the column is returned whatever that call reports.
        /// </summary>
        public override IDwoColumn Parse(string syntax)
        {
            var dwoColumn = new DwoColumn(new DwExpressionManager(null));
            this.TryParse(syntax, dwoColumn);
            return dwoColumn;
        }

        /// <summary>
        /// 解析具体的语法树信息
        /// </summary>
        /// <param name="syntaxTree"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoColumn node)
        {
            // node must be a DwoColumn, or the cast throws InvalidCastException. Shared
            // text-control properties such as position, font and colour are applied before the
            // column's own keys. The method returns true on every path that does not throw.
            var dwoColumn = (DwoColumn)node;
            this.ParseTextControlProperty(syntaxTree, dwoColumn);
            // Keys read through ParseExprNode are bound to the column's ExprManager, so every
            // expression found for the column itself is registered with one manager. Keys read
            // with GetValue<T> become plain values.
            dwoColumn.Accelerator = this.ParseExprNode<string>(syntaxTree.GetValue("Accelerator"), dwoColumn.ExprManager);
            dwoColumn.Alignment = this.ParseExprNode<DwAlignmentType>(syntaxTree.GetValue("Alignment"), dwoColumn.ExprManager);
            dwoColumn.BitmapName = syntaxTree.GetValue<bool>("BitmapName");
            dwoColumn.Border = this.ParseExprNode<DwBorderType>(syntaxTree.GetValue("Border"), dwoColumn.ExprManager);
            // Each nested block is written into the sub-object the column already owns. The cast
            // requires that sub-object to be the concrete type, otherwise InvalidCastException is
            // thrown.
            this.ParseCheckBox(syntaxTree, (DwCheckBox)dwoColumn.CheckBox);
            this.ParseCriteria(syntaxTree, (DwCriteria)dwoColumn.Criteria);
            this.ParseEdit(syntaxTree, (DwEdit)dwoColumn.Edit);
            this.ParseEditMask(syntaxTree, (DwEditMask)dwoColumn.EditMask);
            this.ParseDddw(syntaxTree, (DwDddw)dwoColumn.Dddw);
            this.ParseDdlb(syntaxTree, (DwDdlb)dwoColumn.Ddlb);
            dwoColumn.Format = this.ParseExprNode<string>(syntaxTree.GetValue("Format"), dwoColumn.ExprManager);
            // Height.AutoSize is a nested key separate from Height: it is read as a plain bool,
            // while Height itself may be an expression.
            dwoColumn.HeightAutoSize = syntaxTree.GetValue<bool>("Height", "AutoSize");
            dwoColumn.Height = this.ParseExprNode<int>(syntaxTree.GetValue("Height"), dwoColumn.ExprManager);
            this.ParseHtml(syntaxTree, (DwHtml)dwoColumn.Html);
            // The stored ID is one less than the number in the syntax, so ID=3 gives 2, and a
            // value that reads as 0 gives -1. The subtraction happens in int and is cast back to
            // short.
            dwoColumn.ID = (short)(syntaxTree.GetValue<short>("ID") - 1);
            this.ParseInk(syntaxTree, (DwInk)dwoColumn.Ink);
            this.ParseInkEdit(syntaxTree, (DwInkEdit)dwoColumn.InkEdit);
            dwoColumn.Mutiline = this.ParseExprNode<bool>(syntaxTree.GetValue("Mutiline"), dwoColumn.ExprManager);
            dwoColumn.Protect = this.ParseExprNode<bool>(syntaxTree.GetValue("Protect"), dwoColumn.ExprManager);
            this.ParseRadioButtons(syntaxTree, (DwRadioButtons)dwoColumn.RadioButtons);
            this.ParseRichEdit(syntaxTree, (DwRichEdit)dwoColumn.RichEdit);
            dwoColumn.RightToLeft = syntaxTree.GetValue<bool>("RightToLeft");
            dwoColumn.Row_In_Detail = syntaxTree.GetValue<int>("Row_In_Detail");
            dwoColumn.TabSequence = syntaxTree.GetValue<short>("TabSequence");
            dwoColumn.Width = this.ParseExprNode<int>(syntaxTree.GetValue("Width"), dwoColumn.ExprManager);
            // Width.AutoSize is handled after Width because its text can land in either of two
            // properties; see ParseWidthAutoSize.
            ParseWidthAutoSize(syntaxTree, dwoColumn);
            return true;
        }

        /// <summary>
        /// CheckBox 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="checkBox">CheckBox 属性</param>
        protected void ParseCheckBox(DwSyntaxTree tree, DwCheckBox checkBox)
        {
            // Keys come from the checkBox block. On, Off and Other are kept as the raw strings
            // from the tree, and the rest are converted to bool or string.
            checkBox.LeftText = tree.GetValue<bool>("checkBox", "LeftText");
            checkBox.Off = tree.GetValue("checkBox", "Off");
            checkBox.On = tree.GetValue("checkBox", "On");
            checkBox.Other = tree.GetValue("checkBox", "Other");
            checkBox.Scale = tree.GetValue<bool>("checkBox", "Scale");
            checkBox.Text = tree.GetValue<string>("checkBox", "Text");
            checkBox.ThreeD = tree.GetValue<bool>("checkBox", "ThreeD");
            checkBox.ThreeStates = tree.GetValue<bool>("checkBox", "ThreeStates");
        }

        /// <summary>
        /// Criteria 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="criteria">Criteria 属性</param>
        protected void ParseCriteria(DwSyntaxTree tree, DwCriteria criteria)
        {
            criteria.Override_Edit = tree.GetValue<bool>("criteria", "Override_Edit");
            criteria.Required = tree.GetValue<bool>("criteria", "Required");
        }

        /// <summary>
        /// dddw 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="dddw">dddw 属性</param>
        protected void ParseDddw(DwSyntaxTree tree, DwDddw dddw)
        {
            // Reads the dddw block. Every key except AutoRetrieve uses GetValue<T>, and Case is
            // converted straight to DwFontCase.
            dddw.AllowEdit = tree.GetValue<bool>("dddw", "AllowEdit");
            dddw.AutoHScroll = tree.GetValue<bool>("dddw", "AutoHScroll");
            dddw.AutoRetrieve = tree.GetValueOrDefault<bool>(true, "dddw", "AutoRetrieve");// 如果为空, 默认是true
            dddw.Case = tree.GetValue<DwFontCase>("dddw", "Case");
            // DataColumn, DisplayColumn and Name are kept as raw strings, with no conversion.
            dddw.DataColumn = tree.GetValue("dddw", "DataColumn");
            dddw.DisplayColumn = tree.GetValue("dddw", "DisplayColumn");
            dddw.HScrollBar = tree.GetValue<bool>("dddw", "HScrollBar");
            dddw.HSplitScroll = tree.GetValue<bool>("dddw", "HSplitScroll");
            dddw.Limit = tree.GetValue<short>("dddw", "Limit");
            dddw.Lines = tree.GetValue<short>("dddw", "Lines");
            dddw.Name = tree.GetValue("dddw", "Name");
            dddw.NilIsNull = tree.GetValue<bool>("dddw", "NilIsNull");
            dddw.PercentWidth = tree.GetValue<short>("dddw", "PercentWidth");
            dddw.Required = tree.GetValue<bool>("dddw", "Required");
            dddw.ShowList = tree.GetValue<bool>("dddw", "ShowList");
            dddw.UseAsBorder = tree.GetValue<bool>("dddw", "UseAsBorder");
            dddw.VScrollBar = tree.GetValue<bool>("dddw", "VScrollBar");
        }

        /// <summary>
        /// ddlb 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="ddlb">ddlb 属性</param>
        protected void ParseDdlb(DwSyntaxTree tree, DwDdlb ddlb)
        {
            // Same flags as the dddw block without the data-source keys, plus Sorted; there is no
            // AutoRetrieve here.
            ddlb.AllowEdit = tree.GetValue<bool>("ddlb", "AllowEdit");
            ddlb.AutoHScroll = tree.GetValue<bool>("ddlb", "AutoHScroll");
            ddlb.Case = tree.GetValue<DwFontCase>("ddlb", "Case");
            ddlb.Limit = tree.GetValue<short>("ddlb", "Limit");
            ddlb.NilIsNull = tree.GetValue<bool>("ddlb", "NilIsNull");
            ddlb.Required = tree.GetValue<bool>("ddlb", "Required");
            ddlb.ShowList = tree.GetValue<bool>("ddlb", "ShowList");
            ddlb.Sorted = tree.GetValue<bool>("ddlb", "Sorted");
            ddlb.UseAsBorder = tree.GetValue<bool>("ddlb", "UseAsBorder");
            ddlb.VScrollBar = tree.GetValue<bool>("ddlb", "VScrollBar");
        }

        /// <summary>
        /// Edit 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="edit">Edit 属性</param>
        protected void ParseEdit(DwSyntaxTree tree, DwEdit edit)
        {
            edit.AutoHScroll = tree.GetValue<bool>("edit", "AutoHScroll");
            edit.AutoSelect = tree.GetValue<bool>("edit", "AutoSelect");
            edit.AutoVScroll = tree.GetValue<bool>("edit", "AutoVScroll");
            edit.Case = tree.GetValue<DwFontCase>("edit", "Case");
            edit.CodeTable = tree.GetValue<bool>("edit", "CodeTable");
            edit.DisplayOnly = tree.GetValue<bool>("edit", "DisplayOnly");
            edit.FocusRectangle = tree.GetValue<bool>("edit", "FocusRectangle");
            // Format is the only key in this block that may be an expression, and it is registered
            // with the edit object's own ExprManager, not the column's.
            edit.Format = this.ParseExprNode<string>(tree.GetValue("edit", "Format"), edit.ExprManager);
            edit.HScrollBar = tree.GetValue<bool>("edit", "HScrollBar");
            edit.Limit = tree.GetValue<short>("edit", "Limit");
            edit.Name = tree.GetValue("edit", "Name");
            edit.NilIsNull = tree.GetValue<bool>("edit", "NilIsNull");
            // Password is kept as the raw string from the tree rather than converted to bool.
            edit.Password = tree.GetValue("edit", "Password");
            edit.Required = tree.GetValue<bool>("edit", "Required");
            // Style is not read from the edit block. ParseEditStyle scans every item of the whole
            // column tree, so a tree holding an edit block and another block whose prefix names a
            // style gets that other style.
            edit.Style = this.ParseEditStyle(tree);
            edit.UseEllipsis = tree.GetValue<bool>("edit", "UseEllipsis");
            edit.ValidateCode = tree.GetValue<bool>("edit", "ValidateCode");
            edit.VScrollBar = tree.GetValue<bool>("edit", "VScrollBar");
        }

        /// <summary>
        /// EditMask 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="editMask">EditMask 属性</param>
        protected void ParseEditMask(DwSyntaxTree tree, DwEditMask editMask)
        {
            // The DDCal_* colours and SpinIncr are read as int; Mask and SpinRange stay strings.
            editMask.AutoSkip = tree.GetValue<bool>("editMask", "AutoSkip");
            editMask.CodeTable = tree.GetValue<bool>("editMask", "CodeTable");
            editMask.DDCal_AlignRight = tree.GetValue<bool>("editMask", "DDCal_AlignRight");
            editMask.DDCal_BackColor = tree.GetValue<int>("editMask", "DDCal_BackColor");
            editMask.DDCal_TextColor = tree.GetValue<int>("editMask", "DDCal_TextColor");
            editMask.DDCal_TitleBackColor = tree.GetValue<int>("editMask", "DDCal_TitleBackColor");
            editMask.DDCal_TitleTextColor = tree.GetValue<int>("editMask", "DDCal_TitleTextColor");
            editMask.DDCal_TrailingTextColor = tree.GetValue<int>("editMask", "DDCal_TrailingTextColor");
            editMask.DDCalendar = tree.GetValue<bool>("editMask", "DDCalendar");
            editMask.FocusRectangle = tree.GetValue<bool>("editMask", "FocusRectangle");
            editMask.Mask = tree.GetValue<string>("editMask", "Mask");
            editMask.ReadOnly = tree.GetValue<bool>("editMask", "ReadOnly");
            editMask.Required = tree.GetValue<bool>("editMask", "Required");
            editMask.Spin = tree.GetValue<bool>("editMask", "Spin");
            editMask.SpinIncr = tree.GetValue<int>("editMask", "SpinIncr");
            editMask.SpinRange = tree.GetValue<string>("editMask", "SpinRange");
            editMask.UseEllipsis = tree.GetValue<bool>("editMask", "UseEllipsis");
            editMask.UseFormat = tree.GetValue<bool>("editMask", "UseFormat");
        }

        /// <summary>
        /// RadioButtons 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="radioButtons">RadioButtons 属性</param>
        protected void ParseRadioButtons(DwSyntaxTree tree, DwRadioButtons radioButtons)
        {
            radioButtons.ThreeD = tree.GetValue<bool>("radioButtons", "ThreeD");
            // Columns is the only non-bool key in the radioButtons block.
            radioButtons.Columns = tree.GetValue<int>("radioButtons", "Columns");
            radioButtons.LeftText = tree.GetValue<bool>("radioButtons", "LeftText");
            radioButtons.Scale = tree.GetValue<bool>("radioButtons", "Scale");
        }

        /// <summary>
        /// RichEdit 属性
        /// </summary>
        /// <param name="tree">dwo解析树</param>
        /// <param name="richEdit">RichEdit 属性</param>
        protected void ParseRichEdit(DwSyntaxTree tree, DwRichEdit richEdit)
        {
            // All richEdit keys are plain values, with Limit as a short and the rest as bool.
            richEdit.AutoSelect = tree.GetValue<bool>("richEdit", "AutoSelect");
            richEdit.DisplayOnly = tree.GetValue<bool>("richEdit", "DisplayOnly");
            richEdit.FocusRectangle = tree.GetValue<bool>("richEdit", "FocusRectangle");
            richEdit.Limit = tree.GetValue<short>("richEdit", "Limit");
            richEdit.NilIsNull = tree.GetValue<bool>("richEdit", "NilIsNull");
            richEdit.Required = tree.GetValue<bool>("richEdit", "Required");
            richEdit.VScrollBar = tree.GetValue<bool>("richEdit", "VScrollBar");
        }

        /// <summary>
        /// 解析Edit样式
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        protected DwEditStyle ParseEditStyle(DwSyntaxTree tree)
        {
            // The scan starts from Edit, the plain style, which a tree with no style block keeps.
            var style = DwEditStyle.Edit;
            // Enum.TryParse writes style for every item and sets it to the enum's default value
            // when a name does not parse. When no item breaks the loop, the result is whatever the
            // last item left, not necessarily Edit. An empty Items keeps Edit, and numeric
            // prefixes such as "2" also parse.
            foreach (var item in tree.Items)
            {
                // Only the part of an item name before the first dot is matched, ignoring case, so
                // "dddw.Name" counts as the dddw style. The first item that names a style other
                // than Edit wins.
                if (Enum.TryParse(item.Name.Split('.')[0], true, out style) && style != DwEditStyle.Edit)
                {
                    // Stopping here keeps the first non-Edit match, so later items cannot replace
                    // it.
                    break;
                }
            }
            return style;
        }

        /// <summary>
        /// Only one of WidthAutoSize and RichTextWidthAutoSize is written per call; the other keeps
        /// whatever value it held before.
        /// </summary>
        private void ParseWidthAutoSize(DwSyntaxTree tree, DwoColumn column)
        {
            string? str = tree.GetValue("Width", "AutoSize");
            // This Enum.TryParse is case-sensitive, returns false for null or empty text, and also
            // accepts numeric text such as "1". A missing key therefore falls through to the else
            // branch.
            if (Enum.TryParse<DwWidthAutoSizeType>(str, out var result))
            {
                column.WidthAutoSize = result;
            }
            else
            {
                // Any text that is not an enum name is treated as a bool that may be an
                // expression, bound to the column's ExprManager.
                column.RichTextWidthAutoSize = this.ParseExprNode<bool>(str, column.ExprManager);
            }
        }
    }
}
