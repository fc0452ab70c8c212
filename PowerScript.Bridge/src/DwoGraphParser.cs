/*
 * Fills a graph node from syntax text. Parse builds a DwoGraph with a new expression manager and
 * hands the text to the string overload of TryParse; the tree overload then copies each property
 * off the syntax tree. Most values go through ParseExprNode with the graph's expression manager,
 * so they can hold expressions, while a few flags and counts are read directly with GetValue<T>.
 * The three axes share ParseAxis. Each nested display-attribute block (legend, pie, title and
 * every axis) goes through ParseDispAttr, which also hands the font to ParseFont. Nested keys are
 * addressed by a dotted prefix such as Category.DispAttr.
 */
using DallaVo.Data;
using System;

namespace PowerScript.Bridge
{
    internal class DwoGraphParser : DwoBaseParser<IDwoGraph>, IDwNodeParser<IDwoGraph>
    {
        /// <summary>
        /// The bool from TryParse is ignored, so the graph is returned even when parsing reports
        /// false. Its expression manager is built with a null argument.
        /// </summary>
        public override IDwoGraph Parse(string syntax)
        {
            var graph = new DwoGraph(new DwExpressionManager(null));
            TryParse(syntax, graph);
            return graph;
        }
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwoGraph node)
        {
            // The cast requires the concrete DwoGraph; any other IDwoGraph implementation raises
            // InvalidCastException here.
            var property = (DwoGraph)node;
            // Shared base properties come from ParseBaseProperty before any graph-specific key is
            // read.
            ParseBaseProperty(syntaxTree, property);
            property.BackColor = ParseExprNode<int>(syntaxTree.GetValue("BackColor"), property.ExprManager, false);
            // Each axis is replaced by a new DwAxis built from its raw value before ParseAxis
            // fills it. Reversing the two steps would fill an axis that is then discarded. Legend
            // and Title follow the same order.
            property.Category = new DwAxis(syntaxTree.GetValue("Category"), property.ExprManager);
            ParseAxis(syntaxTree, (DwAxis)property.Category, "Category");
            property.Color = ParseExprNode<int>(syntaxTree.GetValue("Color"), property.ExprManager, false);
            property.Depth = ParseExprNode<short>(syntaxTree.GetValue("Depth"), property.ExprManager, false);
            property.Elevation = ParseExprNode<short>(syntaxTree.GetValue("Elevation"), property.ExprManager, false);
            // FocusRectangle, GraphType, PlotNullData, Range, Render3D and TabSequence are read as
            // fixed typed values, not as expressions.
            property.FocusRectangle = syntaxTree.GetValue<bool>("FocusRectangle");
            property.GraphType = syntaxTree.GetValue<DwGraphType>("GraphType");
            property.Height = ParseExprNode<int>(syntaxTree.GetValue("Height"), property.ExprManager, false);
            property.Legend = new DwLegend(syntaxTree.GetValue("Legend"), property.ExprManager);
            ParseDispAttr(syntaxTree, (DwDispAttr)property.Legend.DispAttr, "Legend", "DispAttr");
            property.OverlapPercent = ParseExprNode<short>(syntaxTree.GetValue("OverlapPercent"), property.ExprManager, false);
            property.Perspective = ParseExprNode<short>(syntaxTree.GetValue("Perspective"), property.ExprManager, false);
            // Pie is not recreated: its display attributes are written into the Pie instance the
            // graph already holds, so that instance must exist.
            ParseDispAttr(syntaxTree, (DwDispAttr)property.Pie.DispAttr, "Pie", "DispAttr");
            property.PlotNullData = syntaxTree.GetValue<bool>("PlotNullData");
            property.Range = syntaxTree.GetValue<short>("Range");
            property.Render3D = syntaxTree.GetValue<bool>("Render3D");
            property.Rotation = ParseExprNode<short>(syntaxTree.GetValue("Rotation"), property.ExprManager, false);
            property.Series = new DwAxis(syntaxTree.GetValue("Series"), property.ExprManager);
            ParseAxis(syntaxTree, (DwAxis)property.Series, "Series");
            property.ShadeColor = ParseExprNode<int>(syntaxTree.GetValue("ShadeColor"), property.ExprManager, false);
            property.SizeToDisplay = ParseExprNode<bool>(syntaxTree.GetValue("SizeToDisplay"), property.ExprManager, false);
            property.Spacing = ParseExprNode<short>(syntaxTree.GetValue<string>("Spacing"), property.ExprManager, false);
            property.TabSequence = syntaxTree.GetValue<short>("TabSequence");
            property.Title = new DwTitle(syntaxTree.GetValue("Title"), property.ExprManager);
            ParseDispAttr(syntaxTree, (DwDispAttr)property.Title.DispAttr, "Title", "DispAttr");
            property.Values = new DwAxis(syntaxTree.GetValue("Values"), property.ExprManager);
            ParseAxis(syntaxTree, (DwAxis)property.Values, "Values");
            return true;
        }
        /// <summary>
        /// Reads every axis setting under one prefix, parsed against the axis's own expression
        /// manager rather than the graph's. For example, prefix Series gives keys such as (Series,
        /// AutoScale) and (Series, MajorDivisions), and display attributes under Series.DispAttr
        /// and Series.LabelDispAttr.
        /// </summary>
        private void ParseAxis(DwSyntaxTree syntaxTree, DwAxis axis, string prefix)
        {
            axis.AutoScale = ParseExprNode<bool>(syntaxTree.GetValue(prefix, "AutoScale"), axis.ExprManager, false);
            ParseDispAttr(syntaxTree, (DwDispAttr)axis.DispAttr, prefix, "DispAttr");
            axis.DisplayEveryNLabels = ParseExprNode<short>(syntaxTree.GetValue(prefix, "DisplayEveryNLabels"), axis.ExprManager, false);
            // DropLines, Frame, both grid lines and the origin, primary and secondary lines all
            // share the DwAxisDropLinesType enum.
            axis.DropLines = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "DropLines"), axis.ExprManager, false);
            axis.Frame = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "Frame"), axis.ExprManager, false);
            axis.Label = ParseExprNode<string>(syntaxTree.GetValue(prefix, "Label"), axis.ExprManager, false);
            ParseDispAttr(syntaxTree, (DwDispAttr)axis.LabelDispAttr, prefix, "LabelDispAttr");
            axis.MajorDivisions = ParseExprNode<short>(syntaxTree.GetValue(prefix, "MajorDivisions"), axis.ExprManager, false);
            axis.MajorGridLine = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "MajorGridLine"), axis.ExprManager, false);
            axis.MajorTic = ParseExprNode<DwAxisTickType>(syntaxTree.GetValue(prefix, "MajorTic"), axis.ExprManager, false);
            // The numeric limits and their date-time counterparts are separate properties. Nothing
            // here checks that a minimum stays below its maximum.
            axis.MaximumValue = ParseExprNode<double>(syntaxTree.GetValue(prefix, "MaximumValue"), axis.ExprManager, false);
            axis.MaxValDateTime = ParseExprNode<DateTime>(syntaxTree.GetValue(prefix, "MaxValDateTime"), axis.ExprManager, false);
            axis.MinimumValue = ParseExprNode<double>(syntaxTree.GetValue(prefix, "MinimumValue"), axis.ExprManager, false);
            axis.MinValDateTime = ParseExprNode<DateTime>(syntaxTree.GetValue(prefix, "MinValDateTime"), axis.ExprManager, false);
            axis.MinorDivisions = ParseExprNode<short>(syntaxTree.GetValue(prefix, "MinorDivisions"), axis.ExprManager, false);
            axis.MinorGridLine = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "MinorGridLine"), axis.ExprManager, false);
            axis.MinorTic = ParseExprNode<DwAxisTickType>(syntaxTree.GetValue(prefix, "MinorTic"), axis.ExprManager, false);
            axis.OriginLine = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "OriginLine"), axis.ExprManager, false);
            axis.PrimaryLine = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "PrimaryLine"), axis.ExprManager, false);
            axis.RoundTo = ParseExprNode<double>(syntaxTree.GetValue(prefix, "RoundTo"), axis.ExprManager, false);
            axis.RoundToUnit = ParseExprNode<DwAxisRoundToUnits>(syntaxTree.GetValue(prefix, "RoundToUnit"), axis.ExprManager, false);
            axis.ScaleType = ParseExprNode<DwAxisScaleType>(syntaxTree.GetValue(prefix, "ScaleType"), axis.ExprManager, false);
            axis.ScaleValue = ParseExprNode<DwAxisScaleValueType>(syntaxTree.GetValue(prefix, "ScaleValue"), axis.ExprManager, false);
            axis.SecondaryLine = ParseExprNode<DwAxisDropLinesType>(syntaxTree.GetValue(prefix, "SecondaryLine"), axis.ExprManager, false);
            axis.ShadeBackEdge = ParseExprNode<bool>(syntaxTree.GetValue(prefix, "ShadeBackEdge"), axis.ExprManager, false);
            axis.Sort = ParseExprNode<DwAxisSortType>(syntaxTree.GetValue(prefix, "Sort"), axis.ExprManager, false);
        }
        /// <summary>
        /// Joins the two prefixes with a dot, so (Title, DispAttr) reads keys under Title.DispAttr,
        /// for example (Title.DispAttr, Format).
        /// </summary>
        private void ParseDispAttr(DwSyntaxTree syntaxTree, DwDispAttr dispAttr, string prefix1, string prefix2)
        {
            string join = string.Join(".", prefix1, prefix2);
            // Alignment is the one display attribute read as a fixed typed value instead of an
            // expression.
            dispAttr.Alignment = syntaxTree.GetValue<DwAlignmentType>(join, "Alignment");
            dispAttr.AutoSize = ParseExprNode<bool>(syntaxTree.GetValue(join, "AutoSize"), dispAttr.ExprManager, false);
            dispAttr.BackColor = ParseExprNode<int>(syntaxTree.GetValue(join, "BackColor"), dispAttr.ExprManager, false);
            // DisplayExpression is the only value in this file parsed with the last ParseExprNode
            // argument set to true.
            dispAttr.DisplayExpression = ParseExprNode<string>(syntaxTree.GetValue(join, "DisplayExpression"), dispAttr.ExprManager, true);
            // string.Join with a single value returns that value unchanged, so the font is read
            // under the same dotted prefix as the other display attributes.
            ParseFont(syntaxTree, (DwFont)dispAttr.Font, string.Join(".", join));
            dispAttr.Format = ParseExprNode<string>(syntaxTree.GetValue(join, "Format"), dispAttr.ExprManager, false);
            dispAttr.TextColor = ParseExprNode<int>(syntaxTree.GetValue(join, "TextColor"), dispAttr.ExprManager, false);
        }
    }
}
