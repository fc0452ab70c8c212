using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Editable CSS generation settings for HTML output.
/// </summary>
public interface IDwCssGen : IDwReadOnlyCssGen, IDwNode<IDwCssGen>, IDw<IDwCssGen>, IDw
{
    /// <summary>
    /// Local file system path to publish generated CSS
    /// </summary>
    new IExpressionable<string> PublishPath { get; set; }

    /// <summary>
    /// HTML base URL to use in HREF attribute of LINK tag to CSS
    /// </summary>
    new IExpressionable<string> ResourceBase { get; set; }

    /// <summary>
    /// Specify whether CSS file names contains session ID
    /// </summary>
    new IExpressionable<bool> SessionSpecific { get; set; }
}
