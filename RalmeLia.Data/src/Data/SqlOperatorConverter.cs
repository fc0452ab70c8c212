namespace RalmeLia.Data;

/// <summary>
/// Turns the public binary operator into the builder's own operator kind, which shares every name
/// with it.
/// </summary>
internal static class SqlOperatorConverter
{
    public static SqlOperator ToSqlOperator(this SqlBinaryOperator sqlOperator)
    {
        return System.Enum.Parse<SqlOperator>(sqlOperator.ToString());
    }
}
