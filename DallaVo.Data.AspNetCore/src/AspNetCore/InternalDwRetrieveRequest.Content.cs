/*
 * Gives the deserialization shape of a retrieve request: header values and a content block listing
 * one or more retrieves.
 */
namespace DallaVo.Data.AspNetCore
{
	using System.Collections.Generic;

	internal class InternalDwRetrieveRequest
	{
		public IList<object> Header { get; set; }

		public DwRetrieveContent Content { get; set; }
	}

	internal class DwRetrieveContent
	{
		public IList<DwRetrieveInfo> Retrieves { get; set; }
	}

	internal class DwRetrieveInfo
	{
		public IList<object> Properties { get; set; }

		/// <summary>
		/// Each retrieve carries its arguments as a list of lists, one inner list per argument set.
		/// </summary>
		public IList<IList<object>> Arguments { get; set; }
	}
}
