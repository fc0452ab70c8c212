/*
 * ColumnType stores a data type with a length and a scale, and prints its type name, looking up
 * text for the two max-length types. SqlParameterSet starts with an empty parameter list and keeps
 * the SQL generation helper and type mapper it is given.
 */
using System.Collections.Generic;
using RalmeLia.Data;

internal partial struct ColumnType
{
    private ColumnDataType _dataType;
    private int _length;
    private int _scale;

    /// <summary>
    /// Length and scale both default to zero.
    /// </summary>
    public ColumnType(ColumnDataType dataType) : this(dataType, 0, 0)
    {
    }

    public ColumnType(ColumnDataType dataType, int length, int scale) : this()
    {
        SetDataType(dataType);
        SetLength(length);
        SetScale(scale);
    }

    public override string ToString()
    {
        if (GetDataType() == ColumnDataType.VarcharMax)
        {
            return StringResolver.GetString(-1034290088);
        }
        if (GetDataType() == ColumnDataType.NVarcharMax)
        {
            return StringResolver.GetString(-1034290099);
        }
        // Every other type prints its enum member name.
        return GetDataType().ToString();
    }
}

internal sealed partial class SqlParameterSet
{
    private readonly ISqlGenerationHelper _sqlGenerationHelper;
    private readonly ITypeMapper _typeMapper;
    private IReadOnlyList<IAdoDbParameter> _parameters;

    public SqlParameterSet(ISqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
    {
        SetParameters(new List<IAdoDbParameter>());
        _sqlGenerationHelper = sqlGenerationHelper;
        _typeMapper = typeMapper;
    }
}

internal sealed class StatementInfo
{
    private string _name;
    private string _statement;
}
