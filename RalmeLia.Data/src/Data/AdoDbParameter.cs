/*
 * Holds one ADO.NET command parameter: its name, value, direction and CLR type, plus the sizing
 * data (precision, scale, position, size, array bind sizes) that a provider needs to build the
 * real database parameter. Every constructor chains down to the eleven-argument one, which assigns
 * each property and then infers precision and scale for decimal inputs. When built from a
 * ParamValue, later writes to Value are copied back into that ParamValue. An optional
 * ValueConverter, assigned after construction, changes what Value and ClrType report without
 * touching the stored raw value.
 */
using System;
using System.Data;
using RalmeLia.Commons;

namespace RalmeLia.Data;

public class AdoDbParameter : IAdoDbParameter
{
    private object _value;
    private Type _clrType;
    /// <summary>
    /// Set only by the ParamValue constructor, after the chained constructor has finished, so the
    /// Value assignment made during construction is not copied back to it.
    /// </summary>
    private readonly ParamValue _param;

    /// <summary>
    /// Position is fixed at -1 here; every other argument comes from the ParamValue.
    /// </summary>
    public AdoDbParameter(ParamValue param)
        : this(param.Name, param.Value, param.DataType, param.Direction, param.TypeName, param.Precision,
            param.Scale, -1, param.Size, param.ArrayBindSize)
    {
        _param = param;
    }

    public AdoDbParameter(string name, object value, Type clrType, ParameterDirection direction = ParameterDirection.Input)
        : this(name, value, clrType, direction, string.Empty, 0, 0, -1)
    {
    }

    internal AdoDbParameter(string name, object value, Type clrType, ParameterDirection direction, string typeName,
        byte precision = 0, byte scale = 0, int position = -1)
        : this(name, value, clrType, direction, typeName, precision, scale, position, 0, null)
    {
    }

    internal AdoDbParameter(string name, object value, Type clrType, ParameterDirection direction, string typeName,
        byte precision, byte scale, int position, int size, int[] arrayBindSize)
        : this(name, value, false, clrType, direction, typeName, precision, scale, position, size, arrayBindSize)
    {
    }

    internal AdoDbParameter(string name, object value, bool hasDefaultValue, Type clrType, ParameterDirection direction,
        string typeName, byte precision, byte scale, int position, int size, int[] arrayBindSize)
    {
        ParameterName = name;
        Value = value;
        Direction = direction;
        // Value was assigned just above and already set ClrType from the value's runtime type. An
        // explicit clrType overrides that, while a null clrType keeps the inferred type, which
        // stays null for a null value.
        if (clrType != null) ClrType = clrType;
        // A blank or whitespace-only typeName is skipped, leaving TypeName null.
        if (!string.IsNullOrWhiteSpace(typeName)) TypeName = typeName;
        Precision = precision;
        Scale = scale;
        Position = position;
        Size = size;
        ArrayBindSize = arrayBindSize;
        HasDefaultValue = hasDefaultValue;
        // Runs last so it sees the final Direction, ClrType and Value.
        InitNumberPrecision();
    }

    public string ParameterName { get; set; }

    public object Value
    {
        get
        {
            // When a converter is present, output parameters convert from the database value to
            // the property value, and every other direction converts the other way. The result is
            // not stored back into _value, so each read converts the stored value.
            if (ValueConverter != null)
            {
                return Direction == ParameterDirection.Output
                    ? ValueConverter.ConvertToProperty(_value)
                    : ValueConverter.ConvertFromProperty(_value);
            }
            else if (_value != null && Direction == ParameterDirection.InputOutput && Precision > 0)
            {
                // Only this InputOutput decimal path writes back to _value. For example, with
                // Scale 2 a stored 1.005m becomes 1.01m, because midpoint rounding goes away from
                // zero.
                if (ClrType == typeof(decimal) || ClrType == typeof(decimal?))
                {
                    _value = Math.Round(Convert.ToDecimal(_value), Scale, MidpointRounding.AwayFromZero);
                }
            }
            return _value;
        }
        set
        {
            _value = value;
            // A null value leaves the previous ClrType in place.
            if (_value != null) ClrType = _value.GetType();
            if (_param != null) _param.Value = _value;
        }
    }

    public Type ClrType
    {
        get
        {
            // With a converter, the reported type is the database field's type rather than the
            // type of the stored value.
            if (ValueConverter != null)
            {
                return ValueConverter.DbFieldClrType;
            }

            return _clrType;
        }
        set
        {
            _clrType = value;
            // Nullable is recomputed on each non-null assignment; assigning null keeps the old
            // flag.
            if (_clrType != null) Nullable = _clrType.IsNullable();
        }
    }

    public bool Nullable { get; set; }

    public bool HasDefaultValue { get; }

    public ParameterDirection Direction { get; internal set; }

    public string TypeName { get; internal set; }

    internal byte Precision { get; set; }

    internal byte Scale { get; set; }

    internal int Position { get; set; }

    internal int Size { get; }

    internal int[] ArrayBindSize { get; }

    internal ValueConverter ValueConverter { get; set; }

    private void InitNumberPrecision()
    {
        // Applies only to Input parameters typed exactly as decimal (not decimal?) whose precision
        // and scale are both still zero, so values passed to a constructor are never overwritten.
        if (Direction == ParameterDirection.Input && Value != null && ClrType != null && ClrType == typeof(decimal) &&
            Scale <= 0 && Precision <= 0)
        {
            var numberStr = ValueConvert.ToString(Value);
            var precisionScale = numberStr.Split('.');
            if (precisionScale.Length == 2)
            {
                // Digits are counted from the text form split on '.'. For "12.345" precision is 5
                // and scale 3. For "0.25" the lone leading zero is not counted, giving precision 2
                // and scale 2. For "123" only precision is set, to 3.
                Precision = precisionScale[0].Equals("0") ? (byte)precisionScale[1].Length : (byte)(precisionScale[0].Length + precisionScale[1].Length);
                Scale = (byte)precisionScale[1].Length;
            }
            else
            {
                Precision = (byte)precisionScale[0].Length;
            }
        }
    }
}
