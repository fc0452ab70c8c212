/*
 * Holds the parameters of a reselect request. The "properties" array is unpacked into DataObject,
 * IsDynamic and two private secure strings. DescryptSyntax later turns those secure strings into
 * Sql and DWSyntax with ProtocolDescrypt. Because the secure values are private, DescryptSyntax is
 * the only way they reach the public properties.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public partial class RequestDataWindowReselectRowParameters
{
	private IList<object>? _colProperties;
	/// <summary>
	/// These start empty, so DescryptSyntax leaves Sql and DWSyntax alone when the properties gave
	/// no secure text.
	/// </summary>
	private string _strSecureDwSyntax = string.Empty;
	private string _strSecureSql = string.Empty;

	public RequestDataWindowReselectRowParameters() { }

	[JsonPropertyName("dataobject")]
	public string? DataObject { get; set; }

	[JsonPropertyName("isdynamic")]
	public bool IsDynamic { get; set; }

	[JsonPropertyName("sql")]
	public string? Sql { get; set; }

	[JsonPropertyName("dwsyntax")]
	public string? DWSyntax { get; set; }

	[JsonPropertyName("data")]
	public object? Data { get; set; }

	[JsonPropertyName("properties")]
	public IList<object>? Properties
	{
		get => _colProperties;
		set
		{
			_colProperties = JsonSettings.ReverseCopy(value);
			// A null or empty list unpacks nothing. Fewer than four entries fill only the slots
			// that are present.
			if (_colProperties != null && _colProperties.Count > 0)
				FormatProperites();
		}
	}

	private void FormatProperites()
	{
		var dobject = 0;
		if (_colProperties!.Count > dobject)
		{
			var d = _colProperties[dobject] as string;
			if (d != null)
				DataObject = d;
		}

		var dynamicEntry = 1;
		if (_colProperties.Count > dynamicEntry)
		{
			var temp = _colProperties[dynamicEntry];
			if (temp is bool b)
				IsDynamic = b;

		}
		// In this layout slot 2 holds the secure SQL and slot 3 the secure DataWindow syntax.
		var slqEntry = 2;
		if (_colProperties.Count > slqEntry)
		{
			var sql = _colProperties[slqEntry] as string;
			if (sql != null)
				_strSecureSql = sql;

		}
		var dwEntry = 3;
		if (_colProperties.Count > dwEntry)
		{
			var dw = _colProperties[dwEntry] as string;
			if (dw != null)
				_strSecureDwSyntax = dw;
		}
	}

	public void DescryptSyntax(string protocolVersion)
	{
		// When a secure value is present, its decrypted text overwrites any plain "dwsyntax" or
		// "sql" value read from the JSON.
		if (!string.IsNullOrWhiteSpace(_strSecureDwSyntax))
			DWSyntax = ProtocolDescrypt(_strSecureDwSyntax, protocolVersion);
		if (!string.IsNullOrWhiteSpace(_strSecureSql))
			Sql = ProtocolDescrypt(_strSecureSql, protocolVersion);
	}
}
