/*
 * Shapes for binding a combination request body: a header list, the item requests (each with its
 * own header and raw JSON content), and untyped additional data.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwCombinationRequest
    {
        public IList<object> Header { get; set; }
        public IList<InternalDwCombinationItem> Requests { get; set; }
        public object AdditionalData { get; set; }

    }

    internal class InternalDwCombinationItem
    {
        public IList<object> Header { get; set; }

        public object Content { get; set; }
    }
}
