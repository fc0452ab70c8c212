using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Encapsulates properties that control the appearance and behavior of objects in an HTML DataWindow (HtmlGen).
/// </summary>
public interface IDwHtmlGen : IDwReadOnlyHtmlGen, IDwNode<IDwHtmlGen>, IDw<IDwHtmlGen>, IDw
{
    /// <summary>
    /// The target browser for the generated HTML
    /// </summary>
    new IExpressionable<string> Browser { get; set; }

    /// <summary>
    /// Determines whether the generated HTML should include formules for computed columns called from the client side via ICE (Internet Client Extension).
    /// </summary>
    new IExpressionable<bool> ClientComputedFields { get; set; }

    /// <summary>
    /// Determines whether the generated HTML should include scripts (via ICE) that implement client-side event-handling for changes made within ePBLs using the client-side scriptable DataWindow client event pbm_evtify().
    /// </summary>
    new IExpressionable<bool> ClientEvents { get; set; }

    /// <summary>
    /// Determines whether the generated HTML should include functions (implemented using ICE) that reference the client-side scriptable DataWindow client-evaluated formatting functions <br />
    /// apply_default_format(), apply_format(), apply_parsing(), and apply_validation().
    /// </summary>
    new IExpressionable<bool> ClientFormatting { get; set; }

    /// <summary>
    /// Determines whether the generated HTML should include HTML and scripts (via ICE) for DataWindow objects that are scriptable from the client side using ICE.
    /// </summary>
    new IExpressionable<bool> ClientScriptable { get; set; }

    /// <summary>
    /// ClientValidation is a character expression - possible values true/false/Expression.
    /// </summary>
    new IExpressionable<bool> ClientValidation { get; set; }

    /// <summary>
    /// The HTML base URL used for the HTML file that contains the DataWindowâ€™s common client scripts.
    /// </summary>
    new IExpressionable<string> CommonJsFile { get; set; }

    /// <summary>
    /// The HTML base URL used for the HTML file that contains the client scripting changes specific to the Japanese format of DataWindows.
    /// </summary>
    new IExpressionable<string> DateJsFile { get; set; }

    /// <summary>
    /// A value that indicates if values that are appended to the LinkArgs of objects and href's are encoded for embedding in an HTML attribute.
    /// </summary>
    new IExpressionable<bool> EncodeSelfLinkArgs { get; set; }

    /// <summary>
    /// If the HtmlGen.GenerateDddwFrames property is yes, the DataWindow generates HTML and JavaScript for dropdown DataWindows (DDDW) and dropdown listboxes in separate iframe elements.
    /// </summary>
    new IExpressionable<bool> GenerateDddwFrames { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if the DataWindow should generate ICE JavaScript.
    /// </summary>
    new IExpressionable<bool> GenerateJavaScript { get; set; }

    /// <summary>
    /// The HTML version to use for the generated HTML.
    /// </summary>
    new IExpressionable<string> HtmlVersion { get; set; }

    /// <summary>
    /// A value that indicates that if the Netscape plug-in is to use layers for rendering the DataWindow grid.
    /// </summary>
    new IExpressionable<string> NetscapeLayers { get; set; }

    /// <summary>
    /// The HTML base URL used for the HTML file that contains the numeric scripts for the DataWindow.
    /// </summary>
    new IExpressionable<string> NumberJsFile { get; set; }

    /// <summary>
    /// A general purpose attribute that names the object in the HtmlGen.
    /// </summary>
    new IExpressionable<string> ObjectName { get; set; }

    /// <summary>
    /// The number of rows we should for each page, if paging is enabled.
    /// </summary>
    new IExpressionable<int> PageSize { get; set; }

    /// <summary>
    /// The method used for paging (if any).
    /// </summary>
    new DwWebPagingMethod PagingMethod { get; set; }

    /// <summary>
    /// The HTML url used for external resources referenced in the DataWindow, such as images, CSS, and JavaScript files.
    /// </summary>
    new IExpressionable<string> ResourceBase { get; set; }

    /// <summary>
    /// URL that the generated page links back to itself with.
    /// </summary>
    new IExpressionable<string> SelfLink { get; set; }

    /// <summary>
    /// Arguments appended to SelfLink; see EncodeSelfLinkArgs for how they are encoded.
    /// </summary>
    new IExpressionable<string> SelfLinkArgs { get; set; }

    /// <summary>
    /// URL of the string-handling client script file, in line with NumberJsFile and DateJsFile.
    /// </summary>
    new IExpressionable<string> StringJsFile { get; set; }

    /// <summary>
    /// The TabIndex in the rendered DataWindow for the first tabbable element.
    /// </summary>
    new IExpressionable<short> TabIndexBase { get; set; }

    /// <summary>
    /// URL of an extra script file that the user supplies.
    /// </summary>
    new IExpressionable<string> UserJsFile { get; set; }
}
