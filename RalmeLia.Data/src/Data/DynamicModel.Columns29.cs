/*
 * Holds a row of 29 columns in 29 generically typed fields and serves them to DynamicModelBase by
 * index. Getter picks the field for an index and returns it boxed, and Setter converts an incoming
 * object with GetCompatibleValue for that index's type parameter before assigning it.
 * InitialTypeInfo reports the column types to the base through SetTypeInfo in the same index
 * order. The count 29 is repeated in both constructors, in the length of both switches and in the
 * type list. Changing the column set means updating every one of these so that index i means the
 * same field and type everywhere.
 */
namespace RalmeLia.Data;

/// <summary>
/// Parameters T0 to T28 type columns 0 to 28, matched by position.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21, T22, T23, T24, T25, T26, T27, T28> : DynamicModelBase
{
    /// <summary>
    /// Because the parameters are unconstrained, T? leaves value types unchanged. A double column
    /// is a plain double starting at 0, while a reference-type column is nullable and starts at
    /// null.
    /// </summary>
    private T0? _field0;
    private T1? _field1;
    private T2? _field2;
    private T3? _field3;
    private T4? _field4;
    private T5? _field5;
    private T6? _field6;
    private T7? _field7;
    private T8? _field8;
    private T9? _field9;
    private T10? _field10;
    private T11? _field11;
    private T12? _field12;
    private T13? _field13;
    private T14? _field14;
    private T15? _field15;
    private T16? _field16;
    private T17? _field17;
    private T18? _field18;
    private T19? _field19;
    private T20? _field20;
    private T21? _field21;
    private T22? _field22;
    private T23? _field23;
    private T24? _field24;
    private T25? _field25;
    private T26? _field26;
    private T27? _field27;
    private T28? _field28;

    /// <summary>
    /// Tells the base there are 29 columns. The body sets nothing itself.
    /// </summary>
    public DynamicModel() : base(29)
    {
    }

    /// <summary>
    /// Forwards the optional value array with the count 29. What is done with the array is decided
    /// by DynamicModelBase.
    /// </summary>
    public DynamicModel(object?[]? values) : base(values, 29)
    {
    }

    /// <summary>
    /// Returns the indexed field boxed as object, so index 28 yields _field28. Indexes from 0 to 28
    /// are accepted, and anything else, including negatives, hits the discard arm and throws
    /// IndexOutOfRangeException.
    /// </summary>
    protected override object? Getter(int index) =>
        index switch
        {
            0 => _field0,
            1 => _field1,
            2 => _field2,
            3 => _field3,
            4 => _field4,
            5 => _field5,
            6 => _field6,
            7 => _field7,
            8 => _field8,
            9 => _field9,
            10 => _field10,
            11 => _field11,
            12 => _field12,
            13 => _field13,
            14 => _field14,
            15 => _field15,
            16 => _field16,
            17 => _field17,
            18 => _field18,
            19 => _field19,
            20 => _field20,
            21 => _field21,
            22 => _field22,
            23 => _field23,
            24 => _field24,
            25 => _field25,
            26 => _field26,
            27 => _field27,
            28 => _field28,
            _ => throw new IndexOutOfRangeException()
        };

    /// <summary>
    /// Writes the indexed column after converting value to that column's parameter type. The case
    /// number, the GetCompatibleValue type argument and the target field must all name the same
    /// column.
    /// </summary>
    protected override void Setter(int index, object? value)
    {
        switch (index)
        {
            case 0:
                // The ! does not guard against null. It only hides the nullable warning, and a
                // null value reaches GetCompatibleValue unchanged.
                _field0 = GetCompatibleValue<T0>(value!);
                break;
            case 1:
                _field1 = GetCompatibleValue<T1>(value!);
                break;
            case 2:
                _field2 = GetCompatibleValue<T2>(value!);
                break;
            case 3:
                _field3 = GetCompatibleValue<T3>(value!);
                break;
            case 4:
                _field4 = GetCompatibleValue<T4>(value!);
                break;
            case 5:
                _field5 = GetCompatibleValue<T5>(value!);
                break;
            case 6:
                _field6 = GetCompatibleValue<T6>(value!);
                break;
            case 7:
                _field7 = GetCompatibleValue<T7>(value!);
                break;
            case 8:
                _field8 = GetCompatibleValue<T8>(value!);
                break;
            case 9:
                _field9 = GetCompatibleValue<T9>(value!);
                break;
            case 10:
                _field10 = GetCompatibleValue<T10>(value!);
                break;
            case 11:
                _field11 = GetCompatibleValue<T11>(value!);
                break;
            case 12:
                _field12 = GetCompatibleValue<T12>(value!);
                break;
            case 13:
                _field13 = GetCompatibleValue<T13>(value!);
                break;
            case 14:
                _field14 = GetCompatibleValue<T14>(value!);
                break;
            case 15:
                _field15 = GetCompatibleValue<T15>(value!);
                break;
            case 16:
                _field16 = GetCompatibleValue<T16>(value!);
                break;
            case 17:
                _field17 = GetCompatibleValue<T17>(value!);
                break;
            case 18:
                _field18 = GetCompatibleValue<T18>(value!);
                break;
            case 19:
                _field19 = GetCompatibleValue<T19>(value!);
                break;
            case 20:
                _field20 = GetCompatibleValue<T20>(value!);
                break;
            case 21:
                _field21 = GetCompatibleValue<T21>(value!);
                break;
            case 22:
                _field22 = GetCompatibleValue<T22>(value!);
                break;
            case 23:
                _field23 = GetCompatibleValue<T23>(value!);
                break;
            case 24:
                _field24 = GetCompatibleValue<T24>(value!);
                break;
            case 25:
                _field25 = GetCompatibleValue<T25>(value!);
                break;
            case 26:
                _field26 = GetCompatibleValue<T26>(value!);
                break;
            case 27:
                _field27 = GetCompatibleValue<T27>(value!);
                break;
            // Index 28 is the last column, since 29 columns are numbered 0 to 28.
            case 28:
                _field28 = GetCompatibleValue<T28>(value!);
                break;
            // Any other index throws, and no field is modified.
            default: throw new IndexOutOfRangeException();
        }
    }

    /// <summary>
    /// Gives the base one type per column, in index order.
    /// </summary>
    protected override void InitialTypeInfo()
    {
        // Each entry at position i is typeof(Ti). For example, position 10 is typeof(T10), the
        // type Setter converts to for _field10 and Getter returns from it.
        List<Type> typeInfo =
        [
            typeof(T0),
            typeof(T1),
            typeof(T2),
            typeof(T3),
            typeof(T4),
            typeof(T5),
            typeof(T6),
            typeof(T7),
            typeof(T8),
            typeof(T9),
            typeof(T10),
            typeof(T11),
            typeof(T12),
            typeof(T13),
            typeof(T14),
            typeof(T15),
            typeof(T16),
            typeof(T17),
            typeof(T18),
            typeof(T19),
            typeof(T20),
            typeof(T21),
            typeof(T22),
            typeof(T23),
            typeof(T24),
            typeof(T25),
            typeof(T26),
            typeof(T27),
            typeof(T28),
        ];
        // The list handed over holds 29 types, matching the count in both constructors.
        SetTypeInfo(typeInfo);    
    }
}
