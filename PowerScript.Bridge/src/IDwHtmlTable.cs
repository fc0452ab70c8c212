/*
 * Writable HTML table node: border, cell padding and cell spacing are IExpressionable shorts,
 * beside GenerateCss, NoWrap and StyleSheet.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwHtmlTable : IDwReadOnlyHtmlTable, IDwNode<IDwHtmlTable>, IDw<IDwHtmlTable>, IDw
{
    new IExpressionable<short> Border { get; set; }

    new IExpressionable<short> CellPadding { get; set; }

    new IExpressionable<short> CellSpacing { get; set; }

    new IExpressionable<bool> GenerateCss { get; set; }

    new IExpressionable<bool> NoWrap { get; set; }

    new IExpressionable<string> StyleSheet { get; set; }

    /// <summary>
    /// Width alone is a plain int, so it holds a fixed value rather than an IExpressionable.
    /// </summary>
    new int Width { get; set; }
}
