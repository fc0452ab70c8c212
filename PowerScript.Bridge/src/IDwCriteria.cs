using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Editable criteria settings of a column; both members are plain bools, not expressions.
/// </summary>
public interface IDwCriteria : IDwReadOnlyCriteria, IDw<IDwCriteria>, IDw
{
    /// <summary>
    /// To show and use dddw (dropdownlistbox) and editmask <br />
    /// as editable dropdownlistbox for 'Modify Attributes' at DataWindow Painter.<br />
    /// </summary>
    new bool Override_Edit { get; set; }

    /// <summary>
    /// Input is required
    /// </summary>
    new bool Required { get; set; }
}
