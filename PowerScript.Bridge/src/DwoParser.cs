/*
 * Holds the shared property readers for drawing-object parsers: each helper takes a syntax tree
 * and an already-created sub-object and copies keyed values from the tree into it.
 * ParseDwoProperty fills the common object fields and calls ParseTooltip; ParseBackground calls
 * ParseGradient with the background prefix, and ParseGradient calls ParseRepetition with a dotted
 * prefix it builds. Values read through ParseExprNode are tied to the receiving object's
 * ExprManager, while GetValue<T> reads plain typed values. None of these helpers stores anything
 * on the parser itself, so they can run in any order on a given tree.
 */
using DallaVo.Data;

using System;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Generic over the node type so that derived parsers reuse these helpers for their own object
    /// kinds.
    /// </summary>
    internal abstract class DwoParser<TDwo> : DwNodeParser<TDwo> 
        where TDwo : IDwNode<TDwo>
    {
        /// <summary>
        /// Fills the fields every drawing object shares; Position comes from the tree's own
        /// Position and the object type from the node's text, not from keyed values.
        /// </summary>
        protected void ParseDwoProperty(DwSyntaxTree tree, Dwo<TDwo> property)
        {
            // 设置元素对象
            property.Position = tree.Position;
            // Enum.Parse is case-sensitive here and throws ArgumentException when the node text
            // names no DwoType member, so an unknown object kind stops the whole parse.
            property.Type = (DwoType)Enum.Parse(typeof(DwoType), tree.Node.ToString());

            // 设置对象 Band 及 Level
            string text = tree.GetValue("Band");
            // Band may carry a level suffix after a dot: "header.2" sets Level from 2 through
            // ToCSharpIndex and leaves "header" for the band lookup.
            int levelIndex = text.IndexOf('.');
            // Only a dot after the first character counts; with no dot, or a dot at index 0, Level
            // is left as it was and the whole text goes to the band lookup.
            if (levelIndex > 0)
            {
                // int.Parse throws FormatException if the text after the dot is not a whole
                // number.
                property.Level = int.Parse(text[(levelIndex + 1)..]).ToCSharpIndex();
                text = text[..levelIndex];
            }
            // Case-insensitive lookup; text that names no DwBandType leaves Band unchanged instead
            // of failing.
            if (Enum.TryParse(typeof(DwBandType), text,
                true, out object? bandType))
                property.Band = (DwBandType)bandType;

            // 设置对象 HideSnaked
            property.HideSnaked = ParseExprNode<short>(tree.GetValue("HideSnaked"), property.ExprManager);

            // 设置对象 Moveable
            property.Moveable = tree.GetValue<bool>("Moveable");

            // 设置对象 Name
            string name = tree.GetValue("Name");
            // A missing or empty name is replaced with "obj_" plus a new GUID in its 36-character
            // hyphenated form, and IsRenamed records that the name was generated, so two unnamed
            // objects still get distinct names.
            if (string.IsNullOrEmpty(name))
            {
                property.Name = "obj_" + Guid.NewGuid().ToString();
                property.IsRenamed = true;
            }
            else
            {
                property.Name = name;
            }

            // 设置对象 pointer
            property.Pointer = ParseExprNode<string>(tree.GetValue("Pointer"), property.ExprManager);

            // 设置对象 Resizeable
            property.Resizeable = tree.GetValue<bool>("Resizeable");

            // 设置对象 SlideLeft
            property.SlideLeft = ParseExprNode<bool>(tree.GetValue("SlideLeft"), property.ExprManager);

            // 设置对象 SlideUp
            property.SlideUp = ParseExprNode<DwSlideUpType>(tree.GetValue("SlideUp"), property.ExprManager);

            // 设置对象 Tag
            property.Tag = ParseExprNode<string>(tree.GetValue("Tag"), property.ExprManager);

            // 设置对象 Tooltip
            ParseTooltip(tree, (DwTooltip)property.Tooltip);

            // 设置对象 Visible
            property.Visible = ParseExprNode<bool>(tree.GetValue("Visible"), property.ExprManager);
        }

        /// <summary>
        /// Reads the background group, each key under the background segment, then hands the same
        /// prefix to ParseGradient so the nested gradient is read from keys under background then
        /// gradient.
        /// </summary>
        protected void ParseBackground(DwSyntaxTree tree, DwBackground background)
        {
            // 设置 background BrushMode
            background.BrushMode = ParseExprNode<DwBrushModeType>(tree.GetValue("background", "BrushMode"), background.ExprManager);

            // 设置 background Color
            background.Color = ParseExprNode<int>(tree.GetValue("background", "Color"), background.ExprManager);

            // 设置 background Mode
            background.Mode = ParseExprNode<short>(tree.GetValue("background", "Mode"), background.ExprManager);

            // 设置 background Transparency
            background.Transparency = ParseExprNode<short>(tree.GetValue("background", "Transparency"), background.ExprManager);

            // 设置 background Gradient
            ParseGradient(tree, (DwGradient)background.Gradient, "background");
        }

        /// <summary>
        /// Reads the six gradient values under prefix then gradient; a null prefix reads the
        /// top-level gradient group. The prefix parameter is reassigned afterward for the
        /// repetition lookup.
        /// </summary>
        protected void ParseGradient(DwSyntaxTree tree, DwGradient gradient, string? prefix = null)
        {
            // 设置 gradient Angle
            gradient.Angle = ParseExprNode<short>(tree.GetValue(prefix, "gradient", "Angle"), gradient.ExprManager);

            // 设置 gradient Color
            gradient.Color = ParseExprNode<int>(tree.GetValue(prefix, "gradient", "Color"), gradient.ExprManager);

            // 设置 gradient Focus
            gradient.Focus = ParseExprNode<short>(tree.GetValue(prefix, "gradient", "Focus"), gradient.ExprManager);

            // 设置 gradient Scale
            gradient.Scale = ParseExprNode<short>(tree.GetValue(prefix, "gradient", "Scale"), gradient.ExprManager);

            // 设置 gradient Spread
            gradient.Spread = ParseExprNode<short>(tree.GetValue(prefix, "gradient", "Spread"), gradient.ExprManager);

            // 设置 gradient Transparency
            gradient.Transparency = ParseExprNode<short>(tree.GetValue(prefix, "gradient", "Transparency"), gradient.ExprManager);

            // 设置 repetition
            prefix = string.IsNullOrWhiteSpace(prefix) ?
                string.Join('.',"gradient", "Repetition") :
                string.Join('.',prefix, "gradient", "Repetition");
            // The repetition prefix is built as one dotted string: no prefix gives
            // "gradient.Repetition" and "background" gives "background.gradient.Repetition". A
            // whitespace-only prefix is dropped here but was still passed as the first segment of
            // the gradient keys above.
            ParseRepetition(tree, (DwRepetition)gradient.Repetition, prefix);
        }

        /// <summary>
        /// Reads Mode, Count and Length under the given prefix; with a null prefix the keys are
        /// read at top level.
        /// </summary>
        protected void ParseRepetition(DwSyntaxTree tree, DwRepetition repetition, string? prefix = null)
        {
            // 设置 repetition Mode
            repetition.Mode = ParseExprNode<short>(tree.GetValue(prefix, "Mode"), repetition.ExprManager);

            // 设置 repetition Count
            repetition.Count = ParseExprNode<short>(tree.GetValue(prefix, "Count"), repetition.ExprManager);

            // 设置 repetition Length
            repetition.Length = ParseExprNode<int>(tree.GetValue(prefix, "Length"), repetition.ExprManager);
        }

        /// <summary>
        /// Ink values go through GetValue&lt;T&gt;, so they are plain typed values with no
        /// expression binding, unlike the ParseExprNode fields elsewhere.
        /// </summary>
        protected void ParseInk(DwSyntaxTree tree,DwInk ink)
        {
            // 设置 ink AntiAliased
            ink.AntiAliased = tree.GetValue<bool>("ink", "AntiAliased");

            // 设置 ink Color
            ink.Color = tree.GetValue<int>("ink", "Color");

            // 设置 ink Height
            ink.Height = tree.GetValue<int>("ink", "Height");

            // 设置 ink IgnorePressure
            ink.IgnorePressure = tree.GetValue<bool>("ink", "IgnorePressure");

            // 设置 ink Pentip
            ink.Pentip = tree.GetValue<DwInkPentip>("ink", "Pentip");

            // 设置 ink Transparency
            ink.Transparency = tree.GetValue<short>("ink", "Transparency");

            // 设置 ink Width
            ink.Width = tree.GetValue<ushort>("ink", "Width");
        }

        /// <summary>
        /// Like ParseInk, every inkEdit value is read as a plain typed value, each key under the
        /// inkEdit segment.
        /// </summary>
        protected void ParseInkEdit(DwSyntaxTree tree, DwInkEdit inkEdit)
        {
            // 设置 inkedit AutoSelect
            inkEdit.AutoSelect = tree.GetValue<bool>("inkEdit", "AutoSelect");

            // 设置 inkedit DisplayOnly
            inkEdit.DisplayOnly = tree.GetValue<bool>("inkEdit", "DisplayOnly");

            // 设置 inkedit Factoid
            inkEdit.Factoid = tree.GetValue<string>("inkEdit", "Factoid");

            // 设置 inkedit FocusRectangle
            inkEdit.FocusRectangle = tree.GetValue<bool>("inkEdit", "FocusRectangle");

            // 设置 inkedit HScrollbar
            inkEdit.HScrollbar = tree.GetValue<bool>("inkEdit", "HScrollbar");

            // 设置 inkedit InkMode
            inkEdit.InkMode = tree.GetValue<DwInkMode>("inkEdit", "InkMode");

            // 设置 inkedit Limit
            inkEdit.Limit = tree.GetValue<int>("inkEdit", "Limit");

            // 设置 inkedit NilIsNull
            inkEdit.NilIsNull = tree.GetValue<bool>("inkEdit", "NilIsNull");

            // 设置 inkedit RecognitionTimer
            inkEdit.RecognitionTimer = tree.GetValue<int>("inkEdit", "RecognitionTimer");

            // 设置 inkedit Required
            inkEdit.Required = tree.GetValue<bool>("inkEdit", "Required");

            // 设置 inkedit UseMouseForInput
            inkEdit.UseMouseForInput = tree.GetValue<bool>("inkEdit", "UseMouseForInput");

            // 设置 inkedit VScrollbar
            inkEdit.VScrollbar = tree.GetValue<bool>("inkEdit", "VScrollbar");
        }

        /// <summary>
        /// Mixes two kinds of reads: AppendedHTML and LinkArgs are plain values, while Link,
        /// LinkTarget and ValueIsHTML go through ParseExprNode and the html object's ExprManager.
        /// </summary>
        protected void ParseHtml(DwSyntaxTree tree,DwHtml html)
        {
            // 设置 html AppendedHTML
            html.AppendedHTML = tree.GetValue("html", "AppendedHTML");

            // 设置 html Link
            html.Link = ParseExprNode<string>(tree.GetValue("html", "Link"), html.ExprManager);

            // 设置 html LinkArgs
            html.LinkArgs = tree.GetValue<string>("html", "LinkArgs");

            // 设置 html LinkTarget
            html.LinkTarget = ParseExprNode<string>(tree.GetValue("html", "LinkTarget"), html.ExprManager);

            // 设置 html ValueIsHTML
            html.ValueIsHTML = ParseExprNode<bool>(tree.GetValue("html", "ValueIsHTML"), html.ExprManager);
        }

        /// <summary>
        /// Reads eleven font values under prefix then font, each through ParseExprNode with the
        /// font's ExprManager; the prefix lets a caller read a font group nested under another key.
        /// </summary>
        protected void ParseFont(DwSyntaxTree tree, DwFont font, string? prefix = null)
        {
            // 设置 font CharSet
            font.CharSet = ParseExprNode<DwFontCharSetType>(tree.GetValue(prefix, "font", "CharSet"), font.ExprManager);

            // 设置 font Escapement
            font.Escapement = ParseExprNode<short>(tree.GetValue(prefix, "font", "Escapement"), font.ExprManager);

            // 设置 font Face
            font.Face = ParseExprNode<string>(tree.GetValue(prefix, "font", "Face"), font.ExprManager);

            // 设置 font Family
            font.Family = ParseExprNode<DwFontFamilyType>(tree.GetValue(prefix, "font", "Family"), font.ExprManager);

            // 设置 font Height
            font.Height = ParseExprNode<short>(tree.GetValue(prefix, "font", "Height"), font.ExprManager);

            // 设置 font Italic
            font.Italic = ParseExprNode<bool>(tree.GetValue(prefix, "font", "Italic"), font.ExprManager);

            // 设置 font Pitch
            font.Pitch = ParseExprNode<DwFontPitchType>(tree.GetValue(prefix, "font", "Pitch"), font.ExprManager);

            // 设置 font Strikethrough
            font.Strikethrough = ParseExprNode<bool>(tree.GetValue(prefix, "font", "Strikethrough"), font.ExprManager);

            // 设置 font Underline
            font.Underline = ParseExprNode<bool>(tree.GetValue(prefix, "font", "Underline"), font.ExprManager);

            // 设置 font Weight
            font.Weight = ParseExprNode<short>(tree.GetValue(prefix, "font", "Weight"), font.ExprManager);

            // 设置 font Width
            font.Width = ParseExprNode<int>(tree.GetValue(prefix, "font", "Width"), font.ExprManager);
        }

        /// <summary>
        /// Reads the tooltip values; the two Delay values use a three-segment key, tooltip then
        /// Delay then Initial or Visible, and are written through the existing tooltip.Delay
        /// object.
        /// </summary>
        protected void ParseTooltip(DwSyntaxTree tree, DwTooltip tooltip)
        {
            // 设置 tooltip Backcolor
            tooltip.Backcolor = ParseExprNode<int>(tree.GetValue("tooltip", "Backcolor"), tooltip.ExprManager);

            // 设置 tooltip Delay.Initial
            tooltip.Delay.Initial = ParseExprNode<short>(tree.GetValue("tooltip", "Delay", "Initial"), tooltip.ExprManager);

            // 设置 tooltip Delay.Visible
            tooltip.Delay.Visible = ParseExprNode<short>(tree.GetValue("tooltip", "Delay", "Visible"), tooltip.ExprManager);

            // 设置 tooltip Enabled
            tooltip.Enabled = ParseExprNode<bool>(tree.GetValue("tooltip", "Enabled"), tooltip.ExprManager);

            // 设置 tooltip HasCloseButton
            tooltip.HasCloseButton = ParseExprNode<bool>(tree.GetValue("tooltip", "HasCloseButton"), tooltip.ExprManager);

            // 设置 tooltip Icon
            tooltip.Icon = ParseExprNode<string>(tree.GetValue("tooltip", "Icon"), tooltip.ExprManager);

            // 设置 tooltip Isbubble
            tooltip.Isbubble = ParseExprNode<bool>(tree.GetValue("tooltip", "Isbubble"), tooltip.ExprManager);

            // 设置 tooltip MaxWidth
            tooltip.MaxWidth = ParseExprNode<short>(tree.GetValue("tooltip", "MaxWidth"), tooltip.ExprManager);

            // 设置 tooltip Position
            tooltip.Position = ParseExprNode<short>(tree.GetValue("tooltip", "Position"), tooltip.ExprManager);

            // 设置 tooltip Tip
            tooltip.Tip = ParseExprNode<string>(tree.GetValue("tooltip", "Tip"), tooltip.ExprManager);

            // 设置 tooltip Title
            tooltip.Title = ParseExprNode<string>(tree.GetValue("tooltip", "Title"), tooltip.ExprManager);

            // 设置 tooltip Textcolor
            tooltip.Textcolor = ParseExprNode<int>(tree.GetValue("tooltip", "Textcolor"), tooltip.ExprManager);
        }
    }
}
