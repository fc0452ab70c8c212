/*
 * Wraps a list of composite DataWindow results, which JsonIgnore keeps out of JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PowerServer.Core
{
    public interface IDataWindowCompositeList: IBaseResult
    {
        [JsonIgnore]
        IList<IDataWindowCompositeResult> DwCompositeResults { get; }
    }
}
