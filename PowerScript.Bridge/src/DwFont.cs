/*
 * Describes a font for an element, with each setting held as an expression-capable value tied to
 * the expression manager given to the constructor. Every setting can be reached in two ways: as a
 * settable IExpressionable through IDwFont, and as an IReadOnlyExpressionable through
 * IDwReadOnlyFont. Both return the same object, so an edit made through the settable view is seen
 * through the read-only one. Clone overrides the base element's copy method: it builds a new
 * DwFont on another manager and clones each setting into it rather than sharing it.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwFont : DwElement<IDwFont>, IDwFont {
    /// <summary>
    /// No setting is created here, so all eleven stay null until they are assigned, and Clone calls
    /// Clone on each of them.
    /// </summary>
    public DwFont(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public IExpressionable<DwFontCharSetType> CharSet { get; set; }

    public IExpressionable<short> Escapement { get; set; }

    public IExpressionable<string> Face { get; set; }

    public IExpressionable<DwFontFamilyType> Family { get; set; }

    public IExpressionable<short> Height { get; set; }

    public IExpressionable<bool> Italic { get; set; }

    public IExpressionable<DwFontPitchType> Pitch { get; set; }

    public IExpressionable<bool> Strikethrough { get; set; }

    public IExpressionable<bool> Underline { get; set; }

    public IExpressionable<short> Weight { get; set; }

    public IExpressionable<int> Width { get; set; }

    IReadOnlyExpressionable<DwFontCharSetType> IDwReadOnlyFont.CharSet => CharSet;

    IReadOnlyExpressionable<short> IDwReadOnlyFont.Escapement => Escapement;

    IReadOnlyExpressionable<string> IDwReadOnlyFont.Face => Face;

    IReadOnlyExpressionable<DwFontFamilyType> IDwReadOnlyFont.Family => Family;

    IReadOnlyExpressionable<short> IDwReadOnlyFont.Height => Height;

    IReadOnlyExpressionable<bool> IDwReadOnlyFont.Italic => Italic;

    IReadOnlyExpressionable<DwFontPitchType> IDwReadOnlyFont.Pitch => Pitch;

    IReadOnlyExpressionable<bool> IDwReadOnlyFont.Strikethrough => Strikethrough;

    IReadOnlyExpressionable<bool> IDwReadOnlyFont.Underline => Underline;

    IReadOnlyExpressionable<short> IDwReadOnlyFont.Weight => Weight;

    IReadOnlyExpressionable<int> IDwReadOnlyFont.Width => Width;

    /// <inheritdoc />
    internal override IDwFont Clone(IDwExpressionManager exprManager) => new DwFont(exprManager) {
        CharSet = CharSet.Clone(exprManager),
        Escapement = Escapement.Clone(exprManager),
        Face = Face.Clone(exprManager),
        Family = Family.Clone(exprManager),
        Height = Height.Clone(exprManager),
        Italic = Italic.Clone(exprManager),
        Pitch = Pitch.Clone(exprManager),
        Strikethrough = Strikethrough.Clone(exprManager),
        Underline = Underline.Clone(exprManager),
        Weight = Weight.Clone(exprManager),
        Width = Width.Clone(exprManager)
    };
}
