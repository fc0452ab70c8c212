/*
 * Holds four short clipping offsets (Buttom, Left, Right and Top). The read-only interface reads
 * the same fields, so it always shows their current values rather than a snapshot.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPictureClip"/> interface.
/// </summary>
internal class DwPictureClip : DwElement<IDwPictureClip>, IDwPictureClip, IDwReadOnlyPictureClip
{

    public DwPictureClip(IDwExpressionManager exprManager) : base(exprManager)
    {
    }
    public short Buttom { get; set; }

    public short Left { get; set; }

    public short Right { get; set; }

    public short Top { get; set; }

    short IDwReadOnlyPictureClip.Buttom => this.Buttom;

    short IDwReadOnlyPictureClip.Left => this.Left;

    short IDwReadOnlyPictureClip.Right => this.Right;

    short IDwReadOnlyPictureClip.Top => this.Top;

    /// <summary>
    /// All four offsets are value types, so a plain copy gives the clone fully independent state.
    /// The manager is only handed on to the base constructor.
    /// </summary>
    internal override IDwPictureClip Clone(IDwExpressionManager exprManager)
    {
        return new DwPictureClip(exprManager)
        {
            Buttom = this.Buttom,
            Left = this.Left,
            Right = this.Right,
            Top = this.Top,
        };
    }
}
