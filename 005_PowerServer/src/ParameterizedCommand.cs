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

    public ParameterizedCommand() : this(null, -1, DataFormat.Text)
    { }

    public ParameterizedCommand(IReadOnlyList<object>? values, int transaction, DataFormat format)
    {
        this.dataFormat = format;

        this.nameResolver = DataFormatHandlers.Get(this.GetDataFormat());

        // A transaction value from -1 to 3 gives state 0; anything else, including the
        // parameterless default -1, falls in range, so out-of-range values give -1.
        this.SetTransactionState(transaction is >= -1 and <= 3 ? 0 : -1);

        // A null values list becomes an empty list, so paramValues is never null.
        IReadOnlyList<ParamValue> converted = values != null ? this.ToParamValues(values) : new List<ParamValue>();

        this.paramValues = converted;

        // The order matters: the text is set from CommandText, the key is taken from the name, and
        // CommandText is then overwritten with that key.
        this.SetText(this.CommandText());

        this.Key(this.GetName());

        this.CommandText(this.Key());
    }
}
