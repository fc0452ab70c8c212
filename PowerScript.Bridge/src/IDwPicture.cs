using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Picture spesific attributes
/// </summary>
public interface IDwPicture : IDwReadOnlyPicture, IDw<IDwPicture>, IDw
{
    /// <summary>
    /// Clip and Scale are nested objects that are edited in place.
    /// </summary>
    new IDwPictureClip Clip { get; set; }

    /// <summary>
    /// File is the name of the picture file which specifes the file that contains the picture.<br />
    /// The value can be either a string literal or an expression with the correct string data type.
    /// </summary>
    new string File { get; set; }

    /// <summary>
    /// Mode controls how the picture behaves when it resizes.<br />
    /// Default value is OriginalSize.
    /// </summary>
    new DwPictureModel Mode { get; set; }

    new IDwPictureScale Scale { get; set; }

    /// <summary>
    /// The member name Tranparency must stay spelled this way for implementations to match it.
    /// </summary>
    new short Tranparency { get; set; }
}
