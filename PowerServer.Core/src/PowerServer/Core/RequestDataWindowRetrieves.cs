/*
 * A retrieve request, where Type defaults to 1. When Content is assigned, the syntax of every
 * retrieve is decrypted right away using the current Version. The log entry carries the retrieve
 * list along with the header fields.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestDataWindowRetrieves : RequestDwMainData
{
	private RequestDataWindowRetrieveOperation? _objContent;
	private int m_ntype = 1;

	public RequestDataWindowRetrieves() { }


	protected override Object GetLogInfoEntry() => new RetrieveLogEntry(this);

    [JsonPropertyName("type")]
	public override int Type 
	{ 
		get => m_ntype; 
		set
		{
			m_ntype = value;
		}
	}

	[JsonPropertyName("content")]
	public RequestDataWindowRetrieveOperation? Content 
	{ get => _objContent; set
		{
			_objContent = value;
			_objContent?.DescryptSyntax(Version);
		}
	}

	private sealed class RetrieveLogEntry : RequestHeader
	{
		private readonly IList<RequestDataWindowParameters>? _retrieves;
		public RetrieveLogEntry(RequestDataWindowRetrieves dataObject) : base(dataObject)
		{
			// This stores a reference to the live list, so entries changed after construction are
			// reflected when the log entry is serialized.
			_retrieves = dataObject.Content?.Retrieves;
		}

		[JsonPropertyOrder(20)]
		public IList<RequestDataWindowParameters>? Retrieves => _retrieves;
	}
}
