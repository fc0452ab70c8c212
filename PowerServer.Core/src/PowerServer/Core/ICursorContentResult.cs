/*
 * Cursor content: a return value, a list of output values, and one result set.
 */
namespace PowerServer.Core;

public interface ICursorContentResult
{
    IContentDataValue ReturnValue { get; }

    System.Collections.Generic.IList<IContentDataValue> OutputData { get; }

    IContentResultSet ResultSets { get; }
}
