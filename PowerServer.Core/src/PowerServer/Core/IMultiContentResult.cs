/*
 * Return value, output data and result sets, each held as a single string.
 */
namespace PowerServer.Core
{
    public interface IMultiContentResult
    {
        string ReturnValue { get; }

        string OutputData { get; }

        string ResultSets { get; }

    }
}
