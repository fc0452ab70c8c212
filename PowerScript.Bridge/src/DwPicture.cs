/*
 * Describes a picture by file path, mode, transparency and two nested elements for clipping and
 * scaling. The constructor creates both nested elements, so a new picture starts with non-null
 * Clip and Scale until a caller replaces them.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPicture"/> interface.
/// </summary>
internal class DwPicture : DwElement<IDwPicture>, IDwPicture, IDwReadOnlyPicture
{
    public DwPicture(IDwExpressionManager exprManager) : base(exprManager)
    {
        this.Clip = new DwPictureClip(exprManager);
        this.Scale = new DwPictureScale(exprManager);
    }

    public IDwPictureClip Clip { get; set; }

    public string File { get; set; }

    public DwPictureModel Mode { get; set; }

    public IDwPictureScale Scale { get; set; }

    public short Tranparency { get; set; }

    IDwReadOnlyPictureClip IDwReadOnlyPicture.Clip => this.Clip;

    string IDwReadOnlyPicture.File => this.File;

    DwPictureModel IDwReadOnlyPicture.Mode => this.Mode;

    IDwReadOnlyPictureScale IDwReadOnlyPicture.Scale => this.Scale;

    short IDwReadOnlyPicture.Tranparency => this.Tranparency;

    internal override IDwPicture Clone(IDwExpressionManager exprManager)
    {
        // Clip and Scale are cloned against the new manager, so the copy owns its own children.
        // File is a string and is shared, which is harmless because strings are immutable.
        return new DwPicture(exprManager)
        {
            Clip = this.Clip.Clone(exprManager),
            File = this.File,
            Mode = this.Mode,
            Scale = this.Scale.Clone(exprManager),
            Tranparency = this.Tranparency,
        };
    }
}
