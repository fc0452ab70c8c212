/*
 * Gives the shape a combined request body is deserialized into: header values, the list of
 * sub-requests and extra data.
 */
namespace DallaVo.Data.AspNetCore
{
	using System.Collections.Generic;

	internal class InternalDwCombinationRequest
    {
		public IList<object> Header { get; set; }

		public IList<InternalDwCombinationItem> Requests { get; set; }

		public IList<object> AdditionalData { get; set; }
    }
}
