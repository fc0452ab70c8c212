/*
 * A list of result sets, whereas IContentResult holds only one.
 */
namespace PowerServer.Core
{
    public interface IContentResults
    {
       System.Collections.Generic.IList<IContentResultSet> ResultSets { get; }
    }
}
