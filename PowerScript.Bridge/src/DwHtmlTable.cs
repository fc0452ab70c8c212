/*
 * Holds the appearance settings for a generated HTML table as expressionable values plus a plain
 * integer width. The writable properties and the explicit read-only members refer to the same
 * objects. Clone rebuilds the node on a new expression manager.
 */
using System.Diagnostics;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the parameters that affect the appearance of a HTML table.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwHtmlTable : DwNode<IDwHtmlTable>, IDwHtmlTable
    {
        public DwHtmlTable(string syntax) : base(syntax)
        { }

        internal DwHtmlTable(IDwExpressionManager exprManager) : base(exprManager)
        { }

        public override DwNodeType Node => DwNodeType.HtmlTable;

        public IExpressionable<short> Border { get; set; }

        public IExpressionable<short> CellPadding { get; set; }

        public IExpressionable<short> CellSpacing { get; set; }

        public IExpressionable<bool> GenerateCss { get; set; }

        public IExpressionable<bool> NoWrap { get; set; }

        public IExpressionable<string> StyleSheet { get; set; }
        
        /// <summary>
        /// Width is a plain int rather than an expressionable, so it cannot carry an expression.
        /// Clone copies its value, and the read-only view returns it by value.
        /// </summary>
        public int Width { get; set; }

        #region IDwReadOnlyHtmlTable Members

        /// <summary>
        /// These explicit members return the writable properties' current objects, so edits through
        /// either interface are visible in both.
        /// </summary>
        IReadOnlyExpressionable<short> IDwReadOnlyHtmlTable.Border => Border;

        IReadOnlyExpressionable<short> IDwReadOnlyHtmlTable.CellPadding => CellPadding; 

        IReadOnlyExpressionable<short> IDwReadOnlyHtmlTable.CellSpacing => CellSpacing;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlTable.GenerateCss => GenerateCss;

        IReadOnlyExpressionable<bool> IDwReadOnlyHtmlTable.NoWrap => NoWrap; 

        IReadOnlyExpressionable<string> IDwReadOnlyHtmlTable.StyleSheet => StyleSheet;

        int IDwReadOnlyHtmlTable.Width => Width;
        #endregion

        /// <summary>
        /// Width is copied as a value, while each expressionable goes through Clone with
        /// exprManager. A new property must be added here, or the copy leaves it unset.
        /// </summary>
        internal override IDwHtmlTable Clone(IDwExpressionManager exprManager)
        {
            return new DwHtmlTable(exprManager)
            {
                Width = Width,
                Border = Border.Clone(exprManager),
                CellPadding = CellPadding.Clone(exprManager),
                CellSpacing = CellSpacing.Clone(exprManager),
                GenerateCss = GenerateCss.Clone(exprManager),
                NoWrap = NoWrap.Clone(exprManager),
                StyleSheet = StyleSheet.Clone(exprManager)
            };
        }
    }
}
