/*
 * Gives the serialization shape of an update result. Header, content, event and result sets are
 * created up front and exposed get-only, so callers add to the existing lists and objects.
 */
namespace DallaVo.Data.AspNetCore
{
	using System.Collections.Generic;
	using System.Text.Json.Serialization;

	internal class InternalDwUpdateResult
	{
		public InternalDwUpdateResult()
		{
			Header = new List<object>();
			Content = new DwUpdateResultContent();
		}

		public IList<object> Header { get; }

		public DwUpdateResultContent Content { get; }
	}

	internal class DwUpdateResultContent
	{
		public DwUpdateResultContent()
		{
			Event = new DwUpdateResultEvent();
			ResultSets = new DwUpdateResultSet();
		}

		public DwUpdateResultEvent Event { get; }

		/// <summary>
		/// ResultSets is a single object that groups the primary, filter and delete row buffers. It
		/// is not a list.
		/// </summary>
		public DwUpdateResultSet ResultSets { get; }
	}

	internal class DwUpdateResultEvent
	{
		public DwUpdateResultEvent()
		{
			DbError = new List<object>();
			UpdateEnd = new List<int>();
		}

		public IList<int> UpdateEnd { get; }

		public IList<object> DbError { get; }
	}

	internal class DwUpdateResultSet
	{
		/// <summary>
		/// Each buffer holds JSON text inserted raw by the converter. A null buffer is written as
		/// JSON null.
		/// </summary>
		[JsonConverter(typeof(StringDataJsonConverter))]
        public string PrimaryRows { get; set; }

        [JsonConverter(typeof(StringDataJsonConverter))]
        public string FilterRows { get; set; }

        [JsonConverter(typeof(StringDataJsonConverter))]
        public string DeleteRows { get; set; }
	}
}
