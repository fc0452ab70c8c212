/*
 * Holds four integer print margins (Bottom, Left, Right and Top) that can be set directly or read
 * through a read-only view. Clone copies them into a new element tied to the supplied manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Implementation of the <see cref="IDwPrintMargin"/> interface.
/// </summary>
internal class DwPrintMargin : DwElement<IDwPrintMargin>, IDwPrintMargin, IDwReadOnlyPrintMargin
{
    public DwPrintMargin(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    public int Bottom { get; set; }

    public int Left { get; set; }

    public int Right { get; set; }

    public int Top { get; set; }

    int IDwReadOnlyPrintMargin.Bottom => this.Bottom;

    int IDwReadOnlyPrintMargin.Left => this.Left;

    int IDwReadOnlyPrintMargin.Right => this.Right;

    int IDwReadOnlyPrintMargin.Top => this.Top;

    internal override IDwPrintMargin Clone(IDwExpressionManager exprManager)
    {
        // The margins are ints, so copying them is enough to make the clone independent of this
        // one.
        return new DwPrintMargin(exprManager)
        {
            Bottom = this.Bottom,
            Left = this.Left,
            Right = this.Right,
            Top = this.Top,
        };
    }
}
