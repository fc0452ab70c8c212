/*
 * Binding shape for a retrieve request: a raw header list and typed content.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwRetrieveRequest
    {
        public IList<object> Header { get; set; }
        public DwRetrieveContent Content { get; set; }
    }
}
