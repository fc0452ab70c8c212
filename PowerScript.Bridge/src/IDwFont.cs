/*
 * Writable font settings, each an IExpressionable value hiding the read-only member of
 * IDwReadOnlyFont.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwFont : IDwReadOnlyFont, IDw<IDwFont>, IDw
{
    new IExpressionable<DwFontCharSetType> CharSet { get; set; }

    new IExpressionable<short> Escapement { get; set; }

    new IExpressionable<string> Face { get; set; }

    new IExpressionable<DwFontFamilyType> Family { get; set; }

    /// <summary>
    /// Height is a short but Width is an int, so an int value needs an explicit cast before it can
    /// go into Height.
    /// </summary>
    new IExpressionable<short> Height { get; set; }

    new IExpressionable<bool> Italic { get; set; }

    new IExpressionable<DwFontPitchType> Pitch { get; set; }

    new IExpressionable<bool> Strikethrough { get; set; }

    new IExpressionable<bool> Underline { get; set; }

    new IExpressionable<short> Weight { get; set; }

    new IExpressionable<int> Width { get; set; }
}
