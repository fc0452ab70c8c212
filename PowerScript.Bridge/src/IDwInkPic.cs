/*
 * Writable InkPicture settings, all plain values. The collection, edit, eraser and picture-size
 * modes each come from their own Dw enum.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// InkPicture spesific attributes
/// </summary>
public interface IDwInkPic : IDwReadOnlyInkPic, IDw<IDwInkPic>, IDw
{
    new bool AutoErase { get; set; }

    new int BackColor { get; set; }

    new DwInkCollectionMode CollectionMode { get; set; }

    new bool DynamicRendering { get; set; }

    new DwInkEditMode EditMode { get; set; }

    new DwInkEraserMode EraserMode { get; set; }

    /// <summary>
    /// EraserWidth, MarginX and MarginY are ushorts, so they take no negative values, unlike the
    /// int BackColor.
    /// </summary>
    new ushort EraserWidth { get; set; }

    new bool HighContrastInk { get; set; }

    new bool InkEnabled { get; set; }

    new ushort MarginX { get; set; }

    new ushort MarginY { get; set; }

    new DwInkPictureSizeMode PictureSizeMode { get; set; }
}
