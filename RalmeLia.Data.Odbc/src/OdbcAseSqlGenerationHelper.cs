/*
 * Generates ASE identifiers quoted with double quotes, while also accepting square brackets as
 * delimiters on input.
 */
namespace RalmeLia.Data.Odbc;

public class OdbcAseSqlGenerationHelper : OdbcSqlGenerationHelperBase
{
    public OdbcAseSqlGenerationHelper()
        : base()
    {
    }

    public OdbcAseSqlGenerationHelper(IDataContextOptions options)
        : base(options)
    {
    }

    protected override string LeftDelimitIdentifier => "\"";

    protected override string RightDelimitIdentifier => "\"";

    public override bool IsDelimitIdentifier(string left, string right)
    {
        var result = base.IsDelimitIdentifier(left, right);
        if (!result)
        {
            // Brackets are checked only after the base rejects the pair, so both "x" and [x] count
            // as delimited.
            result = "[".Equals(left) && "]".Equals(right);
        }
        return result;
    }

    public override string RemoveDelimitIdentifier(string objectName)
    {
        // Double quotes are tried first and brackets second, so "orders" and [orders] both become
        // orders.
        if (!TryRemoveDelimitIdentifier(objectName, LeftDelimitIdentifier, RightDelimitIdentifier, out var result))
        {
            TryRemoveDelimitIdentifier(objectName, "[", "]", out result);
        }
        return result;
    }
}
