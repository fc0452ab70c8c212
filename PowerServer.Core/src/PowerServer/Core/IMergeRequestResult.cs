/*
 * A merge outcome as a read-only list of entities, and it extends IResponseResult rather than
 * IBaseResult.
 */
using System.Collections.Generic;

namespace PowerServer.Core;

public interface IMergeRequestResult : IResponseResult
{
    IReadOnlyList<MergeRequestResultEntity> Responses { get; }
}
