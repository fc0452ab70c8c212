/*
 * Gives the serialization shape of a retrieve result. Every collection and nested object is
 * created in its constructor and exposed get-only, so callers fill the existing instances and the
 * output never holds null for them.
 */
namespace DallaVo.Data.AspNetCore
{
	using System.Collections.Generic;
	using System.Text.Json.Serialization;

	internal class InternalDwRetrieveResult
	{
		public InternalDwRetrieveResult()
		{
			Header = new List<object>();
			Content = new DwRetrieveResultContent();
		}

		public IList<object> Header { get; }

		public DwRetrieveResultContent Content { get; }
	}

	internal class DwRetrieveResultContent
	{
		public DwRetrieveResultContent()
		{
			Event = new DwRetrieveResultEvent();
			ResultSets = new List<DwRetrieveResultSet>();
		}

		public DwRetrieveResultEvent Event { get; }

		public IList<DwRetrieveResultSet> ResultSets { get; }
	}

	internal class DwRetrieveResultEvent
	{
		public DwRetrieveResultEvent()
		{
			DbError = new List<object>();
		}

		public IList<object> DbError { get; }
	}

	/// <summary>
	/// A result set takes all of its values through the constructor and cannot be changed
	/// afterwards.
	/// </summary>
	internal class DwRetrieveResultSet
	{
		public DwRetrieveResultSet(string data, string columns, IList<object> properties)
		{
			Data = data;
			Columns = columns;
			Properties = properties;
		}

		public IList<object> Properties { get; }

		/// <summary>
		/// Columns and Data hold JSON text that is already built. The converter writes it raw, so a
		/// value like [1,2] appears as an array instead of a quoted string.
		/// </summary>
		[JsonConverter(typeof(StringDataJsonConverter))]
        public string Columns { get; }

        [JsonConverter(typeof(StringDataJsonConverter))]
        public string Data { get; }
    }
}
