/*
 * Turns a reply to a SQL-syntax request into a result. When the reply is a ContextTextFields that
 * succeeded, the constructor copies five text blocks: column, table, display format, validation
 * rule and edit style info. It also sets the transaction SQLCode to 0 or -1. CreatePayload, used
 * by the base CreateResponse and GetLogInfo, copies those blocks and the SQL statement into a
 * SyntaxResultPayload. ExtendedInfoPayload holds the same five fields, with the last three grouped
 * in an ExtendedAttributeSet.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using PowerServer.Core;

/// <inheritdoc cref="ISyntaxFromSqlResult"/>
internal sealed partial class SyntaxFromSqlResult : BaseResult, ISyntaxFromSqlResult
{
	protected override ResultEnvelope CreatePayload() => new SyntaxResultPayload(this);

	/// <inheritdoc/>
	public SyntaxFromSqlResult(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
	{
		// Any other reply type ends here, leaving the five info properties null and SQLCode as the
		// base constructor set it.
		if (dbResponse is not ContextTextFields syntaxResult)
		{
			return;
		}

		if (syntaxResult.IsSuccess)
		{
			transactionInfo.SQLCode = 0;
			ColumnsInfo = syntaxResult.GetColumnsInfo();
			TablesInfo = syntaxResult.GetTablesInfo();
			DisplayFormats = syntaxResult.GetDisplayFormats();
			ValidationRules = syntaxResult.GetValidationRules();
			EditStyles = syntaxResult.GetEditStyles();
		}
		else
		{
			// A failed reply keeps all five info properties null.
			transactionInfo.SQLCode = -1;
		}
	}

	/// <summary>
	/// با اطلاعات ستون ها
	/// </summary>
	public string? ColumnsInfo { get; set; }

	/// <summary>
	/// با اطلاعات جدول ها
	/// </summary>
	public string? TablesInfo { get; set; }

	/// <summary>
	/// با اطلاعات فرمت تاریخ، عدد، رشته ها و غیره
	/// </summary>
	public string? DisplayFormats { get; set; }

	/// <summary>
	/// با اطلاعات اعتبار سنجی ها
	/// </summary>
	public string? ValidationRules { get; set; }

	/// <summary>
	/// با اطلاعات نحوه ویرایش ستون ها
	/// </summary>
	public string? EditStyles { get; set; }

	private sealed class SyntaxResultPayload : ResultEnvelope
	{
		private readonly string? _tableInfo;
		private readonly string? _columnsInfo;
		private readonly string? _editStyles;
		private readonly string? _displayFormats;
		private readonly string? _validationRules;
		private readonly string _sqlStatement;

		/// <summary>
		/// Values are copied when the payload is built, so later changes to the result show only in
		/// a payload built afterwards; each CreatePayload call builds a new one.
		/// </summary>
		public SyntaxResultPayload(SyntaxFromSqlResult result) : base(result)
		{
			_tableInfo = result.TablesInfo;
			_columnsInfo = result.ColumnsInfo;
			_editStyles = result.EditStyles;
			_displayFormats = result.DisplayFormats;
			_validationRules = result.ValidationRules;
			_sqlStatement = result.GetSqlStatement();
		}

		/// <summary>
		/// Orders 19 to 24 write SqlStatement first, then table, column, display format, validation
		/// rule and edit style info; TableInfo and ColumnInfo are the serialized names for
		/// TablesInfo and ColumnsInfo.
		/// </summary>
		[JsonPropertyOrder(19)]
		public string SqlStatement => _sqlStatement;

		[JsonPropertyOrder(20)]
		public string? TableInfo => _tableInfo;

		[JsonPropertyOrder(21)]
		public string? ColumnInfo => _columnsInfo;

		[JsonPropertyOrder(22)]
		public string? DisplayFormats => _displayFormats;

		[JsonPropertyOrder(23)]
		public string? ValidationRules => _validationRules;

		[JsonPropertyOrder(24)]
		public string? EditStyles => _editStyles;
	}

	private sealed class ExtendedInfoPayload
	{
		private string? _columnsInfo;
		private string? _tablesInfo;
		private ExtendedAttributeSet? _extendedAttributes;
		/// <summary>
		/// Each text field here and in ExtendedAttributeSet goes through RawStringJsonConverter
		/// when serialized.
		/// </summary>
		[JsonConverter(typeof(RawStringJsonConverter))]
		public string? ColumnsInfo
		{
			get => _columnsInfo;
			set => _columnsInfo = value;
		}

		[JsonConverter(typeof(RawStringJsonConverter))]
		public string? TablesInfo
		{
			get => _tablesInfo;
			set => _tablesInfo = value;
		}

		public ExtendedAttributeSet? ExtendedAttributes
		{
			get => _extendedAttributes;
			set => _extendedAttributes = value;
		}
	}

	internal sealed class ExtendedAttributeSet
	{
		private string? _displayFormats;
		private string? _validationRules;
		private string? _editStyles;

		[JsonConverter(typeof(RawStringJsonConverter))]
		public string? DisplayFormats
		{
			get => _displayFormats;
			set => _displayFormats = value;
		}

		[JsonConverter(typeof(RawStringJsonConverter))]
		public string? ValidationRules
		{
			get => _validationRules;
			set => _validationRules = value;
		}

		[JsonConverter(typeof(RawStringJsonConverter))]
		public string? EditStyles
		{
			get => _editStyles;
			set => _editStyles = value;
		}
	}
}
