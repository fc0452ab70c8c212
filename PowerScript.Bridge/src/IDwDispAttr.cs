using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Display Attributes
/// </summary>
public interface IDwDispAttr : IDwReadOnlyDispAttr, IDw<IDwDispAttr>, IDw
{
    /// <summary>
    /// Alignment determines how data aligns inside an object: Left, Right, Justify and Center.
    /// </summary>
    new DwAlignmentType Alignment { get; set; }

    /// <summary>
    /// AutoSize bsse on how much space is needed to display the data
    /// </summary>
    new IExpressionable<bool> AutoSize { get; set; }

    /// <summary>
    /// BackColor is the background color of the cell<br />
    /// white (255) if object's Background.Mode attribute is its default, Transparent (0),<br />
    /// or it has a pattern, rather than the color defined by the color expression that accounts<br />
    /// for item selection (BackColor).
    /// </summary>
    new IExpressionable<int> BackColor { get; set; }

    /// <summary>
    /// Expression whose result is displayed in place of the raw value.
    /// </summary>
    new IExpressionable<string> DisplayExpression { get; set; }

    new IDwFont Font { get; set; }

    /// <summary>
    /// Display format for the value; it may be an expression.
    /// </summary>
    new IExpressionable<string> Format { get; set; }

    new IExpressionable<int> TextColor { get; set; }
}
