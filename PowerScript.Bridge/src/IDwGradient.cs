/*
 * Writable gradient: angle, color, focus, scale, spread and transparency as IExpressionable
 * values.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwGradient : IDwReadOnlyGradient, IDw<IDwGradient>, IDw
{
    new IExpressionable<short> Angle { get; set; }

    new IExpressionable<int> Color { get; set; }

    new IExpressionable<short> Focus { get; set; }

    new IExpressionable<short> Scale { get; set; }

    new IExpressionable<short> Spread { get; set; }

    /// <summary>
    /// Repetition is a nested, replaceable IDwRepetition object, not an expression.
    /// </summary>
    new IDwRepetition Repetition { get; set; }

    new IExpressionable<short> Transparency { get; set; }
}
