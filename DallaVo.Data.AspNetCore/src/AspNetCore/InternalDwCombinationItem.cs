/*
 * Holds one sub-request of a combined request: a header list plus untyped content.
 */
namespace DallaVo.Data.AspNetCore
{
	using System.Collections.Generic;

	internal class InternalDwCombinationItem
    {
        public IList<object> Header { get; set; }

        public object Content { get; set; }
    }
}
