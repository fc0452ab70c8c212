/*
 * How a condition joins the one before it: no connector, AND or OR.
 */
namespace RalmeLia.Data
{
    public enum SqlStitchingType
    {
        None,
        And,
        Or
    }
}
