/*
 * Adds an int Result, marked JsonIgnore, to the base result.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core
{
    public interface IDynamicSqlBaseResult : IBaseResult
    {
        [JsonIgnore]
        int Result { get; }
    }
}
