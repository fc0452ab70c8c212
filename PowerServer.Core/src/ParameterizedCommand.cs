/*
 * Holds the state of one command request: its data format and the matching format handler, the SQL
 * code and row count the client reads, the parameter values and the property metadata that
 * describes the columns. Many accessors are aliases over the same fields. Output parameters, the
 * return value and column text are produced from these values through the format handler. Derived
 * classes can override the row count, the models and Clear.
 */
using System.Collections.Generic;
using RalmeLia.Data;

internal partial class ParameterizedCommand : ResultBase, IDynamicDataSource
{
    private bool enabled;

    protected readonly DataFormatHandler nameResolver;

    private string requestName;

    private string sqlText;

    private readonly DataFormat dataFormat;

    private string commandText;

    private string resolvedText;

    private int transactionState;

    private int valueCount;

    private bool prepared;

    private readonly IReadOnlyList<ParamValue> paramValues;

    private IReadOnlyList<IPropertyMeta> properties = new List<IPropertyMeta>();

    /// <summary>
    /// The parameterless form has no values, a transaction of -1 and Text format, so it starts with
    /// SQL code 0 and an empty parameter list.
    /// </summary>
    public ParameterizedCommand() : this(null, -1, DataFormat.Text)
    { }

    public ParameterizedCommand(IReadOnlyList<object>? values, int transaction, DataFormat format)
    {
        this.dataFormat = format;

        // The handler is looked up from the format set on the line above, so these two steps must
        // stay in this order.
        this.nameResolver = DataFormatHandlers.Get(this.GetDataFormat());

        // Any transaction from -1 to 3 gives SQL code 0, and any other value, such as 5 or -2,
        // gives -1.
        this.SetTransactionState(transaction is >= -1 and <= 3 ? 0 : -1);

        // Null values give an empty list; otherwise only items that are ParamValue are kept, so
        // other objects are dropped and indexes count only the items that were kept.
        IReadOnlyList<ParamValue> converted = values != null ? this.ToParamValues(values) : new List<ParamValue>();

        this.paramValues = converted;

        // At this point commandText is still null, so sqlText becomes null; GetName then turns the
        // null key into an empty string and CommandText copies it, so both key and command text
        // are empty after construction.
        this.SetText(this.CommandText());

        this.Key(this.GetName());

        this.CommandText(this.Key());
    }

    public string CommandText() => commandText;

    public void CommandText(string text) => commandText = text;

    public void SetText(string text) => sqlText = text;

    public string Key() => requestName;

    public void Key(string key) => requestName = key;

    public string GetName() => requestName ?? string.Empty;

    public DataFormat GetDataFormat() => dataFormat;

    /// <summary>
    /// The state is the SQL code the client reads: 0 on success, -1 on failure.
    /// </summary>
    public void SetTransactionState(int state) => transactionState = state;

    public int GetSqlCode() => transactionState;

    public int SQLCode => GetSqlCode();

    public int GetCode() => GetSqlCode();

    /// <summary>
    /// Returns valueCount, which is 0 unless a derived class overrides this method; the row-count
    /// aliases below all go through this virtual call.
    /// </summary>
    public virtual int GetRowCount() => valueCount;

    public int GetSqlNRows() => GetRowCount();

    public int SQLNRows => GetRowCount();

    public int GetLine() => GetRowCount();

    private IReadOnlyList<ParamValue> ToParamValues(IReadOnlyList<object> values) => values.OfType<ParamValue>().ToList();

    protected void SetProperties(IReadOnlyList<IPropertyMeta> metas) => properties = metas ?? new List<IPropertyMeta>();

    protected IReadOnlyList<IPropertyMeta> GetProperties() => properties;

    public int GetColumnCount() => properties.Count;

    /// <summary>
    /// Column text is the format handler applied to the property list, or an empty string when
    /// there is no handler.
    /// </summary>
    public string GetColumnsData() => nameResolver?.GetColumns(properties) ?? string.Empty;

    /// <summary>
    /// The output parameters by name, the return value left out.
    /// </summary>
    public string GetOutputData()
    {
        // ToDictionary throws if two of the kept parameters have the same name.
        var outputs = paramValues.Where(p => p.Direction != System.Data.ParameterDirection.ReturnValue)
            .ToDictionary(p => p.Name, p => p.Value);
        return nameResolver?.Serialize(outputs) ?? string.Empty;
    }

    /// <summary>
    /// Null when no parameter has the ReturnValue direction; when several have it, the first one
    /// wins.
    /// </summary>
    public object GetReturnValue() => paramValues.FirstOrDefault(p => p.Direction == System.Data.ParameterDirection.ReturnValue)?.Value;

    /// <summary>
    /// Lets go of the rows once their values have been copied out.
    /// </summary>
    public void Release() => Clear();

    public void SetEnabled(bool enabled) => this.enabled = enabled;

    public virtual IList<DynamicModel> GetModels(int start, int count) => new List<DynamicModel>();

    /// <summary>
    /// Only resets the prepared flag, and Release calls it, so an override in a derived class also
    /// runs on release.
    /// </summary>
    public virtual void Clear() => prepared = false;

    /// <summary>
    /// The index counts only ParamValue items, and an index out of range throws from the list.
    /// </summary>
    public T GetValue<T>(int index) => ValueConvert.Convert<T>(paramValues[index].Value);

    /// <summary>
    /// Names are compared exactly, with case; when nothing matches, null is passed to the
    /// converter.
    /// </summary>
    public T Find<T>(string name) => ValueConvert.Convert<T>(paramValues.FirstOrDefault(p => p.Name == name)?.Value);

    public void SetFetchingContent(string content) => resolvedText = content;

    public string GetFetchingContent() => resolvedText;
}
