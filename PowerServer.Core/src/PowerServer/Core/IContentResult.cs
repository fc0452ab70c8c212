/*
 * Holds exactly one result set, whereas IContentResults holds a list.
 */
namespace PowerServer.Core;

public interface IContentResult
{
    IContentResultSet ResultSets { get; }

}
