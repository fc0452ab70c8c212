/*
 * Holds the list of retrieve parameter sets. DescryptSyntax passes the protocol version to each
 * entry and does nothing when the list is null.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestDataWindowRetrieveOperation
{
	public RequestDataWindowRetrieveOperation() { }

	[JsonPropertyName("retrieves")]
	public IList<RequestDataWindowParameters>? Retrieves { get; set; }

	public void DescryptSyntax(string protocolVersion)
	{
		if (Retrieves != null)
			foreach (var r in Retrieves)
				r.DescryptSyntax(protocolVersion);
	}
}
