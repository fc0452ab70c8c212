/*
 * Request that groups several requests with one additional value; its RequestType is always
 * Combination.
 */
using System.Collections.Generic;

namespace DallaVo.Data
{
    public class DwCombinationRequest : IDwRequest
    {
        public DwCombinationRequest(IList<IDwRequest> items, object additionalData)
        {
            Items = items;
            AdditionalData = additionalData;
        }

        public RequestType RequestType => RequestType.Combination;

        public IList<IDwRequest> Items { get; }
        public object AdditionalData { get; }
    }
}
