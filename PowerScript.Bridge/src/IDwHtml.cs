using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Encapsulates properties that control the appearance and behavior of objects in an HTML DataWindow.
/// </summary>
public interface IDwHtml : IDwReadOnlyHtml, IDw<IDwHtml>, IDw
{
    /// <summary>
    /// Contains the HTML that appears after the object.<br />
    /// AppendedHTML substitutes special characters in the string automatically,<br />
    /// so the string must be plain text, not HTML.
    /// </summary>
    new string AppendedHTML { get; set; }

    /// <summary>
    /// Link is an expression that supplies the HREF URL when focus is on the object or the object is computed field.
    /// </summary>
    new IExpressionable<string> Link { get; set; }

    /// <summary>
    /// LinkArgs contains the name/value pairs appended to the URL when focus is on the object or the object is computed field.
    /// </summary>
    new string LinkArgs { get; set; }

    /// <summary>
    /// LinkTarget is an expression that supplies the target attribute for the object, specifying that the resource<br />
    /// specified in the Link should be rendered in this window, in a new window, or in a<br />
    /// frame within this window.
    /// </summary>
    new IExpressionable<string> LinkTarget { get; set; }

    /// <summary>
    /// ValueIsHTML is a boolean expression that determines whether the value stored in the data retrieved from the database<br />
    /// contains HTML, which should be rendered as HTML in this web DataWindow, rather than being encoded.
    /// </summary>
    new IExpressionable<bool> ValueIsHTML { get; set; }
}
