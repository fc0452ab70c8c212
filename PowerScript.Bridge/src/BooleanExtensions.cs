namespace PowerScript.Bridge;

public static class BooleanExtensions
{
    /// <summary>
    /// Converts a boolean value to an integer, where true returns 1 and false can be customized.
    /// </summary>
    /// <param name="b">The boolean value to convert</param>
    /// <param name="falseValue">The value to return when false (default: 0)</param>
    /// <returns>1 if true, falseValue if false</returns>
    public static short? ToInt(this bool b, short falseValue = 0) => b ? (short)1 : falseValue;

    /// <summary>
    /// Converts a nullable boolean value to an integer, where true returns 1 and false/null can be customized.
    /// </summary>
    /// <param name="b">The nullable boolean value to convert</param>
    /// <param name="falseValue">The value to return when false (default: 0)</param>
    /// <returns>1 if true, falseValue if false, null if this null</returns>
    public static short? ToInt(this bool? b, short falseValue = 0) => b is null ? null : (short)(b is true ? 1 : falseValue);
}
