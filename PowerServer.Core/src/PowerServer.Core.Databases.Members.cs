using System.Collections.Generic;
using RalmeLia.Data;

internal partial struct ColumnType
{
    /// <summary>
    /// The setters are private, so a ColumnType changes only through this struct's own members.
    /// </summary>
    private void SetDataType(ColumnDataType dataType) => _dataType = dataType;

    private void SetLength(int length) => _length = length;

    private void SetScale(int scale) => _scale = scale;

    public ColumnDataType GetDataType() => _dataType;
}

internal sealed partial class SqlParameterSet
{
    private void SetParameters(IReadOnlyList<IAdoDbParameter> parameters) => _parameters = parameters;
}
