using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <summary>
/// SQL context for dynamic SQL.
/// </summary>
public class SqlContext
{
    private readonly DynamicParmSet _dynamicParmSet;

    /// <summary>
    /// Instances are built only through CreateFrom, so the SQL text is always the executable form
    /// taken from the parsed parameter set.
    /// </summary>
    private SqlContext(DynamicParmSet dynamicParmSet)
    {
        _dynamicParmSet = dynamicParmSet;
        // The SQL text is captured once here; later SetParm calls change bind values, not this
        // text.
        SqlText = dynamicParmSet.ExecutableSql;
    }

    /// <summary>
    /// Gets the executable SQL text.
    /// </summary>
    public string SqlText { get; }

    /// <summary>
    /// Gets the current bind values.
    /// </summary>
    public ParamValue[] Parms => _dynamicParmSet.Parms;

    /// <summary>
    /// Replaces one bind value by index.
    /// </summary>
    public void SetParm(int index, object? value)
    {
        // The index is handed straight to the parameter set; this class does no range check.
        _dynamicParmSet.SetParm(index, value);
    }

    /// <summary>
    /// Replaces one bind value by index.
    /// </summary>
    public void SetParm<TValue>(int index, TValue? value)
    {
        _dynamicParmSet.SetParm<TValue>(index, value);
    }

    internal static SqlContext CreateFrom(DataContext context, string sqlText)
    {
        return new SqlContext(DynamicParmSet.FromSql(context, sqlText));
    }
}
