using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Grid spesific attributes
/// </summary>
public interface IDwGrid : IDwReadOnlyGrid, IDw<IDwGrid>, IDw
{
    /// <summary>
    /// ColumnMove determines whether the user can move columns by dragging a header to a new location.<br />
    /// The value can be 'no' or 'yes'. The default is 'no'.
    /// </summary>
    new bool ColumnMove { get; set; }

    /// <summary>
    /// Lines determines how grid lines are displayed in a grid presentation style DataWindow object.<br />
    /// The default value is LeftOnlyDw3D.
    /// </summary>
    new DwGridLineType Lines { get; set; }
}
