/*
 * Serializable combination response: a header list initialized empty, the per-request results and
 * an additional data string.
 */
using DallaVo.Data;
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwCombinationResult
    {
        public IList<object> Header { get; set; } = new List<object>() ;
        public IList<IDwResult> Responses { get; set; }

        public string AdditionalData { get; set; }
    }
}
