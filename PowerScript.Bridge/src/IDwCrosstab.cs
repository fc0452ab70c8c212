using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Editable crosstab definition; list members store several names in one tab-separated string.
/// </summary>
public interface IDwCrosstab : IDwReadOnlyCrosstab, IDwNode<IDwCrosstab>, IDw<IDwCrosstab>, IDw
{
    /// <summary>
    /// Columns, separated by a tab
    /// </summary>
    new IExpressionable<string> Columns { get; set; }

    /// <summary>
    /// Rows, separated by tab
    /// </summary>
    new IExpressionable<string> Rows { get; set; }

    /// <summary>
    /// Source DataWindow columns, separated by tab
    /// </summary>
    new IExpressionable<string> SourceNames { get; set; }

    /// <summary>
    /// StaticMode determines whether a crosstab looks for new columns when it retrieves or updates data.<br />
    /// The value of StaticMode is 'no' or 'yes'. The default is 'no'.<br />
    /// Use StaticMode only if the columns don't change.
    /// </summary>
    new bool StaticMode { get; set; }

    /// <summary>
    /// Values, separated by a tab
    /// </summary>
    new IExpressionable<string> Values { get; set; }
}
