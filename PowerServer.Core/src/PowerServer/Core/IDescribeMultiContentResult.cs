/*
 * Describes a call's shape (input parameters, return value, output data and result sets), each
 * entry holding a name, a nullable data type and a length.
 */
namespace PowerServer.Core;

public interface IDescribeMultiContentResult
{
    System.Collections.Generic.IList<IDescribeContentData> InputParams { get; }

    IDescribeContentData ReturnValue { get; }

    System.Collections.Generic.IList<IDescribeContentData> OutputData { get; }

    System.Collections.Generic.IList<IDescribeContentData> ResultSets { get; }

}
