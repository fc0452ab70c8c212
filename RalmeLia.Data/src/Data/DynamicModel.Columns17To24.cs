/*
 * Eight sealed generic row types, for 17 through 24 columns, each keeping one strongly typed field
 * per column. The base class reaches these fields only by integer index, through the overridden
 * Getter and Setter. Column n is always field _fieldn with type parameter Tn. Setter passes every
 * incoming object through GetCompatibleValue<Tn> before storing it, and Getter hands the field
 * back as object. InitialTypeInfo reports the column types to SetTypeInfo in the same index order.
 * Each constructor passes its column count to the base, and that count matches its number of
 * fields and switch cases.
 */
using System;
using System.Reflection.Emit;
using System.Collections.Generic;

namespace RalmeLia.Data;

/// <summary>
/// Row with 17 columns, indexed 0 to 16, each backed by a field typed by its own type parameter.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16> : DynamicModelBase
{
    /// <summary>
    /// Each column lives in a typed field rather than an object slot, so value types are held
    /// unboxed and boxed only when Getter reads them. A field holds default(Tn) until something
    /// assigns it.
    /// </summary>
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;


    /// <summary>
    /// Passes 17, the number of type parameters, fields and switch cases in this class. If another
    /// column is added here, this count, both switches and the type list must all grow together.
    /// </summary>
    public DynamicModel() : base(17)
    {}

    /// <summary>
    /// The values array goes straight to the base together with the count 17, and this class does
    /// not read the array itself.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 17)
    {}

    /// <summary>
    /// Maps a column index to its field and returns that field as object. For a value-type column,
    /// each call boxes a fresh copy, so changing the returned object never changes the stored
    /// field.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 // Any index outside 0 to 16 lands here, whether negative or too large. For example, index 17
 // throws IndexOutOfRangeException here because this row has no eighteenth column.
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Each case converts the incoming object with GetCompatibleValue using the same type parameter
    /// as the target field. The Tn in the call must therefore match the field's declared type, or
    /// the assignment would not compile.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 // A bad index throws before any assignment, so the row is left unchanged.
 default: throw new IndexOutOfRangeException(); }
    }
    /// <summary>
    /// Builds the column type list in field order and hands it to SetTypeInfo, so that position n
    /// describes the type of _fieldn.
    /// </summary>
    protected override void InitialTypeInfo()
    {
        // Holds 17 entries, typeof(T0) through typeof(T16). Reordering them would make the
        // reported types disagree with what Getter and Setter actually store at each index.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// Same layout as the 17-column row, with an extra column 17 stored in _field17 of type T17.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    /// <summary>
    /// The eighteenth field, index 17. It is the only slot this class adds over the previous one.
    /// </summary>
    private T17 _field17;


    /// <summary>
    /// Count 18 must match the eighteen fields and the eighteen cases in each switch below.
    /// </summary>
    public DynamicModel() : base(18)
    {}

    /// <summary>
    /// Forwards the values array to the base with 18 as the column count.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 18)
    {}

    /// <summary>
    /// Example: Getter(17) returns _field17 as object, boxed if T17 is a value type. Getter(18)
    /// falls through to the default case.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Example: Setter(3, v) stores GetCompatibleValue&lt;T3&gt;(v) into _field3 and returns. No
    /// other field is touched.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 // Indexes 18 and above, and negative ones, throw without writing any field.
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Eighteen types in index order. Entry 17 is typeof(T17), matching case 17 in both
        // switches.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 19-column row, with valid indexes 0 to 18.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;


    /// <summary>
    /// The count 19 passed here bounds the columns. It must equal the number of fields, which ends
    /// at _field18.
    /// </summary>
    public DynamicModel() : base(19)
    {}

    /// <summary>
    /// Forwards the values array and the count 19 to the base, which owns what happens to those
    /// values.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 19)
    {}

    /// <summary>
    /// Returns column index as object. Index 18 is the last valid one, and 19 throws
    /// IndexOutOfRangeException.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Converts, then assigns exactly one field per call. The return after each assignment ends the
    /// method, so the default throw is reached only for unmatched indexes.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Nineteen types, where position n is typeof(Tn) for n from 0 to 18.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 20-column row, with valid indexes 0 to 19.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;
    private T19 _field19;


    /// <summary>
    /// Column count 20, equal to the fields _field0 through _field19.
    /// </summary>
    public DynamicModel() : base(20)
    {}

    /// <summary>
    /// Same forwarding as the parameterless constructor, plus the values array for the base to
    /// handle.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 20)
    {}

    /// <summary>
    /// Index-to-field lookup for 20 columns. For example, Getter(10) returns _field10, and
    /// Getter(-1) throws.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 case 19: return _field19;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Example: Setter(19, v) converts v with GetCompatibleValue&lt;T19&gt; and stores it in the
    /// last field, _field19.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 case 19:_field19= GetCompatibleValue<T19>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Twenty types in field order, whose last entry typeof(T19) describes _field19.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18), typeof(T19) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 21-column row, with valid indexes 0 to 20.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;
    private T19 _field19;
    private T20 _field20;


    /// <summary>
    /// Count 21 matches the fields _field0 through _field20.
    /// </summary>
    public DynamicModel() : base(21)
    {}

    /// <summary>
    /// Passes the array and the count 21 to the base constructor.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 21)
    {}

    /// <summary>
    /// For example, Getter(20) returns _field20 as object, and any index of 21 or more throws.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 case 19: return _field19;
 case 20: return _field20;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// For example, Setter(0, v) fills _field0 with GetCompatibleValue&lt;T0&gt;(v). An index of 21
    /// throws before anything is stored.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 case 19:_field19= GetCompatibleValue<T19>(value);return;
 case 20:_field20= GetCompatibleValue<T20>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Twenty-one types, from typeof(T0) to typeof(T20), indexed the same way as the switch
        // cases.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18), typeof(T19), typeof(T20) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 22-column row, with valid indexes 0 to 21.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;
    private T19 _field19;
    private T20 _field20;
    private T21 _field21;


    /// <summary>
    /// Count 22, matching the twenty-two fields and the cases in each switch.
    /// </summary>
    public DynamicModel() : base(22)
    {}

    /// <summary>
    /// Passes the array and the count 22 to the base constructor.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 22)
    {}

    /// <summary>
    /// Index 21 is the last one that resolves here, and 22 reaches the default throw.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 case 19: return _field19;
 case 20: return _field20;
 case 21: return _field21;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Each case pairs field n with GetCompatibleValue&lt;Tn&gt;. For example, index 21 uses T21
    /// and writes _field21.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 case 19:_field19= GetCompatibleValue<T19>(value);return;
 case 20:_field20= GetCompatibleValue<T20>(value);return;
 case 21:_field21= GetCompatibleValue<T21>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Twenty-two types in field order for SetTypeInfo.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18), typeof(T19), typeof(T20), typeof(T21) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 23-column row, with valid indexes 0 to 22.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21, T22> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;
    private T19 _field19;
    private T20 _field20;
    private T21 _field21;
    private T22 _field22;


    /// <summary>
    /// Count 23, matching the fields _field0 through _field22.
    /// </summary>
    public DynamicModel() : base(23)
    {}

    /// <summary>
    /// Passes the array and the count 23 to the base constructor.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 23)
    {}

    /// <summary>
    /// For example, Getter(22) returns _field22 boxed as object, and Getter(23) throws
    /// IndexOutOfRangeException.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 case 19: return _field19;
 case 20: return _field20;
 case 21: return _field21;
 case 22: return _field22;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// Only indexes 0 to 22 write a field. Every other value throws and leaves all fields as they
    /// were.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 case 19:_field19= GetCompatibleValue<T19>(value);return;
 case 20:_field20= GetCompatibleValue<T20>(value);return;
 case 21:_field21= GetCompatibleValue<T21>(value);return;
 case 22:_field22= GetCompatibleValue<T22>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Twenty-three types, where entry 22 is typeof(T22), in step with the field and case
        // numbering.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18), typeof(T19), typeof(T20), typeof(T21), typeof(T22) };
        
 SetTypeInfo(typesList);
    }

}

/// <summary>
/// 24-column row, the widest in this set, with valid indexes 0 to 23.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21, T22, T23> : DynamicModelBase
{
    private T0 _field0;
    private T1 _field1;
    private T2 _field2;
    private T3 _field3;
    private T4 _field4;
    private T5 _field5;
    private T6 _field6;
    private T7 _field7;
    private T8 _field8;
    private T9 _field9;
    private T10 _field10;
    private T11 _field11;
    private T12 _field12;
    private T13 _field13;
    private T14 _field14;
    private T15 _field15;
    private T16 _field16;
    private T17 _field17;
    private T18 _field18;
    private T19 _field19;
    private T20 _field20;
    private T21 _field21;
    private T22 _field22;
    private T23 _field23;


    /// <summary>
    /// Count 24, matching the fields _field0 through _field23.
    /// </summary>
    public DynamicModel() : base(24)
    {}

    /// <summary>
    /// Passes the array and the count 24 to the base constructor.
    /// </summary>
    public DynamicModel(object[] values) : base(values, 24)
    {}

    /// <summary>
    /// For example, Getter(23) returns _field23, while 24 or any negative index throws
    /// IndexOutOfRangeException.
    /// </summary>
    protected override object Getter(int index)
    {
        switch (index)
        {
            
 case 0: return _field0;
 case 1: return _field1;
 case 2: return _field2;
 case 3: return _field3;
 case 4: return _field4;
 case 5: return _field5;
 case 6: return _field6;
 case 7: return _field7;
 case 8: return _field8;
 case 9: return _field9;
 case 10: return _field10;
 case 11: return _field11;
 case 12: return _field12;
 case 13: return _field13;
 case 14: return _field14;
 case 15: return _field15;
 case 16: return _field16;
 case 17: return _field17;
 case 18: return _field18;
 case 19: return _field19;
 case 20: return _field20;
 case 21: return _field21;
 case 22: return _field22;
 case 23: return _field23;
 default: throw new IndexOutOfRangeException(); 
        }
    }
    /// <summary>
    /// For example, Setter(12, v) stores GetCompatibleValue&lt;T12&gt;(v) in _field12. Indexes
    /// outside 0 to 23 throw without storing.
    /// </summary>
    protected override void Setter(int index, object value)
    {
        switch (index)
        
 { case 0:_field0= GetCompatibleValue<T0>(value);return;
 case 1:_field1= GetCompatibleValue<T1>(value);return;
 case 2:_field2= GetCompatibleValue<T2>(value);return;
 case 3:_field3= GetCompatibleValue<T3>(value);return;
 case 4:_field4= GetCompatibleValue<T4>(value);return;
 case 5:_field5= GetCompatibleValue<T5>(value);return;
 case 6:_field6= GetCompatibleValue<T6>(value);return;
 case 7:_field7= GetCompatibleValue<T7>(value);return;
 case 8:_field8= GetCompatibleValue<T8>(value);return;
 case 9:_field9= GetCompatibleValue<T9>(value);return;
 case 10:_field10= GetCompatibleValue<T10>(value);return;
 case 11:_field11= GetCompatibleValue<T11>(value);return;
 case 12:_field12= GetCompatibleValue<T12>(value);return;
 case 13:_field13= GetCompatibleValue<T13>(value);return;
 case 14:_field14= GetCompatibleValue<T14>(value);return;
 case 15:_field15= GetCompatibleValue<T15>(value);return;
 case 16:_field16= GetCompatibleValue<T16>(value);return;
 case 17:_field17= GetCompatibleValue<T17>(value);return;
 case 18:_field18= GetCompatibleValue<T18>(value);return;
 case 19:_field19= GetCompatibleValue<T19>(value);return;
 case 20:_field20= GetCompatibleValue<T20>(value);return;
 case 21:_field21= GetCompatibleValue<T21>(value);return;
 case 22:_field22= GetCompatibleValue<T22>(value);return;
 case 23:_field23= GetCompatibleValue<T23>(value);return;
 default: throw new IndexOutOfRangeException(); }
    }
    protected override void InitialTypeInfo()
    {
        // Twenty-four types in index order, so position 23 is typeof(T23) and describes _field23.
        List<Type> typesList = new(){ typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7), typeof(T8), typeof(T9), typeof(T10), typeof(T11), typeof(T12), typeof(T13), typeof(T14), typeof(T15), typeof(T16), typeof(T17), typeof(T18), typeof(T19), typeof(T20), typeof(T21), typeof(T22), typeof(T23) };
        
 SetTypeInfo(typesList);
    }

}
