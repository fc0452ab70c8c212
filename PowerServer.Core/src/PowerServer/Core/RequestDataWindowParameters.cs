/*
 * Describes one DataWindow retrieve. During deserialization, the "properties" and "arguments"
 * setters take positional JSON arrays and unpack them into the named properties. A "properties"
 * list with exactly four entries is read as a data-object layout that carries update settings. Any
 * other non-empty count is read as a nine-slot layout. Slots are matched by their CLR type
 * (string, bool or long), and a slot of any other type leaves its target unchanged. After
 * deserialization, DescryptSyntax must be called to turn SecureDWSyntax and SecureSql into
 * DWSyntax and Sql. RequestDataWindowRetrieveOperation does this for every entry.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestDataWindowParameters
{
	public RequestDataWindowParameters() { }

	[JsonPropertyName("retrieveid")]
	public string? RetrieveId { get; set; }

	[JsonPropertyName("parent")]
	public string? Parent { get; set; }

	[JsonPropertyName("dataobject")]
	public string? DataObject { get; set; }

	[JsonPropertyName("processing")]
	public int Processing { get; set; }

	[JsonPropertyName("isreport")]
	public bool IsReport { get; set; }

	[JsonPropertyName("isdynamic")]
	public bool IsDynamic { get; set; }

	public string? Sql { get; set; }

	public string? SecureSql { get; set; }

	[JsonPropertyName("parentcolumn")]
	public string? ParentColumn { get; set; }

	public RequestDataWindowUpdateProperties? UpdateProperties { get; set; }

	[JsonPropertyName("data")]
	public RequestDataWindowUpdateData? Data { get; set; }

	public string? DWSyntax { get; set; }

	public string? SecureDWSyntax { get; set; }

	public IList<RequestDataWindowSqlArguments>? Parameters { get; set; }

	private IList<object>? _colProperties;
	[JsonPropertyName("properties")]
	public IList<object>? Properties
	{
		get => _colProperties;
		set
		{
			// The list returned by ReverseCopy is what gets unpacked. A null or empty list sets no
			// other property. The "isreport" and "isdynamic" keys can also set IsReport and
			// IsDynamic, so whichever the JSON supplies last wins.
			_colProperties = JsonSettings.ReverseCopy(value);
			if (_colProperties != null && _colProperties.Count > 0)
			{
				// A count of exactly 4 selects the layout (data object, dynamic flag, secure
				// syntax, update properties). A count of 3 or 5 goes to FormatProperites and fills
				// only the slots that are present.
				if (_colProperties.Count == 4)
					FormatProperitesWithDataObject();
				else
					FormatProperites();
			}

		}
	}

	private IList<object[]>? _colArray;
	[JsonPropertyName("arguments")]
	public IList<object[]>? ParmArray
	{
		get => _colArray;
		set
		{
			// Each time this is set, Parameters is rebuilt as a new list, one entry per inner
			// array.
			_colArray = ParameterValueConverter.Copy(value);
			if (_colArray != null && _colArray.Count > 0)
				FormatParmArray();
		}
	}

	private void FormatParmArray()
	{
		if (_colArray == null || _colArray.Count < 1)
			return;
		Parameters = new List<RequestDataWindowSqlArguments>();
		RequestDataWindowSqlArguments? paramEntry;
		object? temp;
		foreach (var arr in _colArray)
		{
			paramEntry = new RequestDataWindowSqlArguments();
			// Each inner array is [category, name, type, value]. Slot 0 is read without a length
			// check, so every inner array needs at least one element.
			temp = arr[0];
			if (temp is long l)
			{
				// A long only reaches Category if it fits in an int. For example, 5000000000 fails
				// TryParse and Category keeps its default.
				if (int.TryParse(l.ToString(), out int c))
					paramEntry.Category = c;
			}
			var nameEntry = 1;
			if (arr.Length > nameEntry)
			{
				var p = arr[nameEntry] as string;
				if (p != null)
					paramEntry.ParameterName = p;
			}
			var typeEntry = 2;
			if (arr.Length > typeEntry)
			{
				temp = arr[typeEntry];
				if (temp is long typeValue)
				{
					if (int.TryParse(typeValue.ToString(), out int t))
						paramEntry.ParameterType = ParameterTypeMapper.IntAsParameterType(t);
				}
			}
			var valueEntry = 3;
			if (arr.Length > valueEntry)
				paramEntry.ParameterValue = arr[valueEntry];
			Parameters.Add(paramEntry);
		}
	}

	/// <summary>
	/// Slot layout: 0 retrieve id, 1 parent, 2 data object, 3 parent column, 4 report flag, 5
	/// dynamic flag, 6 secure SQL, 7 secure DataWindow syntax, 8 processing. Slots past the end of
	/// the list are skipped.
	/// </summary>
	private void FormatProperites()
	{
		object? temp;
		var retrieveEntry = 0;
		if (_colProperties!.Count > retrieveEntry)
		{
			var r = _colProperties[retrieveEntry] as string;
			if (r != null)
				RetrieveId = r;
		}
		var parentEntry = 1;
		if (_colProperties.Count > parentEntry)
		{
			var p = _colProperties[parentEntry] as string;
			if (p != null)
				Parent = p;
		}

		var dataObjectEntry = 2;
		if (_colProperties.Count > dataObjectEntry)
		{
			var d = _colProperties[dataObjectEntry] as string;
			if (d != null)
				DataObject = d;
		}

		var parentColEntry = 3;
		if (_colProperties.Count > parentColEntry)
		{
			var p = _colProperties[parentColEntry] as string;
			if (p != null)
				ParentColumn = p;
		}

		var reportEntry = 4;
		if (_colProperties.Count > reportEntry)
		{
			temp = _colProperties[reportEntry];
			if (temp is bool b)
				IsReport = b;
		}

		var dynamicEntry = 5;
		if (_colProperties.Count > dynamicEntry)
		{
			temp = _colProperties[dynamicEntry];
			if (temp is bool b)
				IsDynamic = b;
		}

		var sslSqlEntry = 6;
		if (_colProperties.Count > sslSqlEntry)
		{
			var s = _colProperties[sslSqlEntry] as string;
			if (s != null)
				SecureSql = s;
		}

		var sslDwEntry = 7;
		if (_colProperties.Count > sslDwEntry)
		{
			var d = _colProperties[sslDwEntry] as string;
			if (d != null)
				SecureDWSyntax = d;
		}

		var processingEntry = 8;
		if (_colProperties.Count > processingEntry)
		{
			temp = _colProperties[processingEntry];
			if (temp is long l)
				Processing = (int)l;
		}
	}

	/// <summary>
	/// Only reached when there are exactly four entries. Slot 2 fills SecureDWSyntax, and slot 3 is
	/// handed to FormatUpdateProperties when it is enumerable.
	/// </summary>
	private void FormatProperitesWithDataObject()
	{
		var dataObjectEntry = 0;
		if (_colProperties!.Count > dataObjectEntry)
		{
			var d = _colProperties[dataObjectEntry] as string;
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

		var dwSyntaxEntry = 2;
		if (_colProperties.Count > dwSyntaxEntry)
		{
			var dw = _colProperties[dwSyntaxEntry] as string;
			if (dw != null)
				SecureDWSyntax = dw;
		}
		var propertiesEntry = 3;
		if (_colProperties.Count > propertiesEntry)
		{
			var propertiesArr = _colProperties[propertiesEntry] as System.Collections.IEnumerable;
			if (propertiesArr != null)
				FormatUpdateProperties(propertiesArr);
		}
	}

	/// <summary>
	/// Walks the nested array with a running index. The slots are: 0 table, 1 identity column, 2
	/// where-clause mode, 3 key-modification mode, 4 unique key columns, 5 updatable columns.
	/// Entries past index 5 are ignored.
	/// </summary>
	private void FormatUpdateProperties(System.Collections.IEnumerable properitesArr)
	{
		var tableEntry = 0;
		var incrementedColumnEntry = 1;
		var whereClauseEntry = 2;
		var keyModificationEntry = 3;
		var uniqueKeyColumns = 4;
		var updatableColumnsEntry = 5;
		// Both column lists start empty here, so after this method runs they are never null, even
		// if slots 4 and 5 are missing.
		UpdateProperties = new RequestDataWindowUpdateProperties
		{
			UniqueKeyColumns = new List<string>(),
			UpdatableColumns = new List<string>()
		};
		var index = -1;
		foreach (var item in properitesArr)
		{
			index++;
			if (index == tableEntry)
			{
				if (item is string table)
				{
					UpdateProperties.Table = table;
					continue;
				}
			}
			if (index == incrementedColumnEntry)
			{
				if (item is string incrementedColumn)
				{
					UpdateProperties.IncrementColumn = incrementedColumn;
					continue;
				}
			}
			if (index == whereClauseEntry)
			{
				if (item is long whereClause)
				{
					UpdateProperties.WhereClause = (int)whereClause;
					continue;
				}
			}
			if (index == keyModificationEntry)
			{
				if (item is long keyModification)
				{
					UpdateProperties.KeyModification = (int)keyModification;
					continue;
				}
			}
			if (index == uniqueKeyColumns)
			{
				if (item is System.Collections.ICollection uniqueColumns)
				{
					foreach (var column in uniqueColumns)
						if (column is string c)
							UpdateProperties.UniqueKeyColumns.Add(c);
					continue;
				}
			}
			if (index == updatableColumnsEntry)
			{
				if (item is System.Collections.ICollection updateableColumns)
					foreach (var column in updateableColumns)
						if (column is string c)
							UpdateProperties.UpdatableColumns.Add(c);
			}
		}
	}

	/// <summary>
	/// Secure syntax and SQL, when the client sent them, replace the plain ones.
	/// </summary>
	public void DescryptSyntax(string protocolVersion)
	{
	    // A null or whitespace-only secure value leaves the existing DWSyntax or Sql untouched.
	    // The protocol version is passed through to ProtocolText.Descrypt.
	    if (!string.IsNullOrWhiteSpace(SecureDWSyntax))
	        DWSyntax = ProtocolText.Descrypt(SecureDWSyntax, protocolVersion);
	    if (!string.IsNullOrWhiteSpace(SecureSql))
	        Sql = ProtocolText.Descrypt(SecureSql, protocolVersion);
	}
}
