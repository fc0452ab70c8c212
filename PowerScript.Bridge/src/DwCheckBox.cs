/*
 * Stores check box settings as plain values and strings rather than expressions, so the expression
 * manager is used here only by the base class.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

internal class DwCheckBox : DwElement<IDwCheckBox>, IDwCheckBox
{
    public DwCheckBox(IDwExpressionManager exprManager) : base(exprManager)
    {
    }

    // value

    public bool LeftText { get; set; }
    /// <summary>
    /// On, Off, Other and Text start as null despite the non-null declaration, and callers must set
    /// them before relying on them.
    /// </summary>
    public string Off { get; set; } = null!;
    public string On { get; set; } = null!;
    public string Other { get; set; } = null!;
    public bool Scale { get; set; }
    public string Text { get; set; } = null!;
    public bool ThreeD { get; set; }
    public bool ThreeStates { get; set; }

    bool IDwReadOnlyCheckBox.LeftText => LeftText;
    string IDwReadOnlyCheckBox.Off => Off;
    string IDwReadOnlyCheckBox.On => On;
    string IDwReadOnlyCheckBox.Other => Other;
    bool IDwReadOnlyCheckBox.Scale => Scale;
    string IDwReadOnlyCheckBox.Text => Text;
    bool IDwReadOnlyCheckBox.ThreeD => ThreeD;
    bool IDwReadOnlyCheckBox.ThreeStates => ThreeStates;

    /// <summary>
    /// A shallow copy is enough here: bools are value types and strings are immutable, so the clone
    /// shares nothing that can change under the original.
    /// </summary>
    internal override IDwCheckBox Clone(IDwExpressionManager exprManager) => new DwCheckBox(exprManager)
    {
        LeftText = LeftText,
        Off = Off,
        On = On,
        Other = Other,
        Scale = Scale,
        Text = Text,
        ThreeD = ThreeD,
        ThreeStates = ThreeStates
    };
}
