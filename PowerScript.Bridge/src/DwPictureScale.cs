/*
 * Stores a picture's X and Y scale as shorts, and Clone copies both into a new element bound to
 * the given manager, leaving it no shared state with the source.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implmentation of the <see cref="IDwPictureScale"/> interface.
/// </summary>
internal class DwPictureScale : DwElement<IDwPictureScale>, IDwPictureScale, IDwReadOnlyPictureScale
{

    public DwPictureScale(IDwExpressionManager exprManager) : base(exprManager)
    {
    }
    public short X { get; set; }

    public short Y { get; set; }

    short IDwReadOnlyPictureScale.X => this.X;

    short IDwReadOnlyPictureScale.Y => this.Y;

    internal override IDwPictureScale Clone(IDwExpressionManager exprManager)
    {
        return new DwPictureScale(exprManager)
        {
            X = this.X,
            Y = this.Y
        };
    }
}
