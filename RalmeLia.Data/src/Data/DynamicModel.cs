/*
 * Provides typed storage for a fixed number of values behind an index-based object interface, with
 * one sealed class for each field count from four to sixteen. Each class holds one private field
 * per generic type parameter and maps index i to _field i. Reads go through Getter, which returns
 * the field as object. Writes go through Setter, which passes the incoming object through
 * GetCompatibleValue for that slot's type before storing it. InitialTypeInfo gives the base the
 * type parameters in the same index order, so list position, switch case, field and the count
 * passed to the base must all stay aligned.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data;

#region Properties
/// <summary>
/// Four-slot model: indices 0 to 3 map to _field0 through _field3, typed T0 to T3. Both
/// constructors pass the count 4 to the base, which must equal the number of fields and type
/// parameters.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3> : DynamicModelBase
{
	/// <summary>
	/// Each field keeps its declared generic type, so a value such as an int is stored unboxed
	/// until Getter reads it.
	/// </summary>
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;
	private T3 _field3;

	/// <summary>
	/// Passes only the slot count. No field is assigned here, so each starts at its type's default:
	/// null for reference types, zero for numeric types.
	/// </summary>
	public DynamicModel():base(4)
	{
	}

	/// <summary>
	/// Hands the values array and the count 4 to the base. This constructor body assigns no field
	/// itself.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 4)
	{
	}

	/// <summary>
	/// Returns the field for the index as object. A value-type field is boxed, so the caller gets a
	/// copy, and changing that copy does not change the stored field.
	/// </summary>
	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  default:
					// Any index outside 0 to 3 lands here, negative ones included. For example,
					// index 4 throws instead of reading a neighbouring slot.
					throw new IndexOutOfRangeException();
		}
	}

	/// <summary>
	/// Stores into the slot for the index. The value first passes through GetCompatibleValue for
	/// that slot's type parameter, whose result is assigned to a field of exactly that type.
	/// </summary>
	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               // Case n must pair _field n with T n, the same pairing InitialTypeInfo reports for
               // position n.
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
			  default:
					// An out-of-range index throws before GetCompatibleValue runs or any field is
					// assigned, so a rejected write leaves every slot unchanged.
					throw new IndexOutOfRangeException();
		}
	}

	/// <summary>
	/// Builds the type list in index order, so entry i describes the field that Getter and Setter
	/// reach with index i.
	/// </summary>
	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
		};

		// Hands the four-entry list to the base. Its length matches the count given to both
		// constructors.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Same layout as the four-slot model plus a fifth field: indices 0 to 4, with the count 5 in both
/// constructors.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;
	private T3 _field3;
	private T4 _field4;

	/// <summary>
	/// Count-only constructor. All five fields start at their types' defaults.
	/// </summary>
	public DynamicModel():base(5)
	{
	}

	public DynamicModel(object[] values) : base(values, 5)
	{
	}

	/// <summary>
	/// Example: with T4 as int and _field4 holding 7, Getter(4) returns a boxed 7.
	/// </summary>
	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  default:
					// Index 5, or any negative index, throws IndexOutOfRangeException.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               // The added case 4 writes _field4 through T4, mirroring case 4 in Getter.
               _field4 = GetCompatibleValue<T4>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	/// <summary>
	/// The five entries must stay in field order. Swapping the T3 and T4 entries would report slot
	/// 3 with slot 4's type while the switches still use the original pairing.
	/// </summary>
	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
			typeof(T4),
		};

		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Six-slot model, indices 0 to 5. The count 6 passed to the base matches the six type parameters.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;
	private T3 _field3;
	private T4 _field4;
	private T5 _field5;

	public DynamicModel():base(6)
	{
	}

	/// <summary>
	/// Passes the values array with count 6. This body assigns no field.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 6)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  default:
					// Valid indices stop at 5, so Getter(6) throws here.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               // Final slot: the value for index 5 goes through GetCompatibleValue<T5> into
               // _field5.
               _field5 = GetCompatibleValue<T5>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
			typeof(T4),
			typeof(T5),
		};

		// Six types, in index order, go to the base.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Seven-slot model, indices 0 to 6, count 7 in both constructors.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;
	private T3 _field3;
	private T4 _field4;
	private T5 _field5;
	private T6 _field6;

	public DynamicModel():base(7)
	{
	}

	public DynamicModel(object[] values) : base(values, 7)
	{
	}

	/// <summary>
	/// A reference-type field is returned as the same reference. Only value-type fields are boxed
	/// into a copy.
	/// </summary>
	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  default:
					// Getter(7) and Getter(-1) both end here.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
			  default:
					// Setter(7, x) throws here without calling GetCompatibleValue.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
			typeof(T4),
			typeof(T5),
			typeof(T6),
		};

		// Seven types, the last being T6 for index 6.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Eight-slot model, indices 0 to 7. Adding or removing a slot in any of these classes means
/// changing five places together: the field, both switch cases, the type list, and the count in
/// both constructors.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;
	private T3 _field3;
	private T4 _field4;
	private T5 _field5;
	private T6 _field6;
	private T7 _field7;

	/// <summary>
	/// Passes count 8. The eight fields keep their defaults until a write reaches them.
	/// </summary>
	public DynamicModel():base(8)
	{
	}

	public DynamicModel(object[] values) : base(values, 8)
	{
	}

	/// <summary>
	/// Example: if T7 is string and _field7 is null, Getter(7) returns null, because a null
	/// reference is returned unchanged rather than boxed.
	/// </summary>
	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  default:
					// Index 8 is one past the last slot and throws.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               // Index 7 is the last valid write, stored through T7.
               _field7 = GetCompatibleValue<T7>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
			typeof(T4),
			typeof(T5),
			typeof(T6),
			typeof(T7),
		};

		// The list has eight entries, indices 0 to 7.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Nine-slot model, indices 0 to 8, count 9.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8> : DynamicModelBase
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

	public DynamicModel():base(9)
	{
	}

	/// <summary>
	/// Values array plus count 9 go to the base.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 9)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  default:
					// Any index other than 0 to 8 throws. Getter returns nothing for it.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               // Slot 8 is converted with T8 and stored in _field8.
               _field8 = GetCompatibleValue<T8>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
			typeof(T0),
			typeof(T1),
			typeof(T2),
			typeof(T3),
			typeof(T4),
			typeof(T5),
			typeof(T6),
			typeof(T7),
			typeof(T8),
		};

		// Nine types in field order.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Ten-slot model, indices 0 to 9, count 10.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9> : DynamicModelBase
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

	/// <summary>
	/// Count-only constructor for ten slots.
	/// </summary>
	public DynamicModel():base(10)
	{
	}

	public DynamicModel(object[] values) : base(values, 10)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  default:
					// Valid indices run 0 to 9, so Getter(10) throws.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               // The last write case, index 9 through T9.
               _field9 = GetCompatibleValue<T9>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// The list length of 10 matches the constructor count.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Eleven-slot model, indices 0 to 10. The type parameter names T0 to T10 match the field numbers,
/// so T10 describes index 10.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> : DynamicModelBase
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

	public DynamicModel():base(11)
	{
	}

	/// <summary>
	/// Passes the values array with count 11.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 11)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  default:
					// Getter(11) falls through to here and throws.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               // Index 10 uses T10, the first two-digit slot. The pairing rule still holds:
               // _field10 with T10.
               _field10 = GetCompatibleValue<T10>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Eleven entries, with the last describing _field10.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Twelve-slot model, indices 0 to 11, count 12.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : DynamicModelBase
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

	/// <summary>
	/// Count-only constructor. All twelve fields start at their defaults.
	/// </summary>
	public DynamicModel():base(12)
	{
	}

	public DynamicModel(object[] values) : base(values, 12)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  case 11:
					return _field11;
			  default:
					// Indices above 11 or below 0 throw.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               _field10 = GetCompatibleValue<T10>(value);
               break;
           case 11:
               // Slot 11 is converted with T11, the highest index in this class.
               _field11 = GetCompatibleValue<T11>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Twelve types in index order.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Thirteen-slot model, indices 0 to 12, count 13.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> : DynamicModelBase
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

	public DynamicModel():base(13)
	{
	}

	/// <summary>
	/// Values array plus count 13.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 13)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  case 11:
					return _field11;
			  case 12:
					return _field12;
			  default:
					// Getter(13) throws here because the last slot is 12.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               _field10 = GetCompatibleValue<T10>(value);
               break;
           case 11:
               _field11 = GetCompatibleValue<T11>(value);
               break;
           case 12:
               // Last write case: index 12 stored through T12.
               _field12 = GetCompatibleValue<T12>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Thirteen entries, aligned with the thirteen fields.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Fourteen-slot model, indices 0 to 13, count 14.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> : DynamicModelBase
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

	/// <summary>
	/// Passes count 14 only.
	/// </summary>
	public DynamicModel():base(14)
	{
	}

	public DynamicModel(object[] values) : base(values, 14)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  case 11:
					return _field11;
			  case 12:
					return _field12;
			  case 13:
					return _field13;
			  default:
					// Valid range is 0 to 13. Anything else throws.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               _field10 = GetCompatibleValue<T10>(value);
               break;
           case 11:
               _field11 = GetCompatibleValue<T11>(value);
               break;
           case 12:
               _field12 = GetCompatibleValue<T12>(value);
               break;
           case 13:
               // Index 13 is converted with T13 into _field13.
               _field13 = GetCompatibleValue<T13>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Fourteen types, with T13 last.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Fifteen-slot model, indices 0 to 14, count 15.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> : DynamicModelBase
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

	public DynamicModel():base(15)
	{
	}

	/// <summary>
	/// Values array with count 15.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 15)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  case 11:
					return _field11;
			  case 12:
					return _field12;
			  case 13:
					return _field13;
			  case 14:
					return _field14;
			  default:
					// Getter(15) throws, since the highest slot here is 14.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               _field10 = GetCompatibleValue<T10>(value);
               break;
           case 11:
               _field11 = GetCompatibleValue<T11>(value);
               break;
           case 12:
               _field12 = GetCompatibleValue<T12>(value);
               break;
           case 13:
               _field13 = GetCompatibleValue<T13>(value);
               break;
           case 14:
               // Slot 14 is the final write case, through T14.
               _field14 = GetCompatibleValue<T14>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Fifteen entries, index-aligned.
		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Sixteen-slot model, indices 0 to 15, count 16. It is the largest field count defined here, so a
/// shape needing seventeen or more values has no class in this set.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> : DynamicModelBase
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

	/// <summary>
	/// Count-only constructor for sixteen slots. All fields start at their defaults.
	/// </summary>
	public DynamicModel():base(16)
	{
	}

	/// <summary>
	/// Passes the values array with count 16. This body assigns no field.
	/// </summary>
	public DynamicModel(object[] values) : base(values, 16)
	{
	}

	/// <summary>
	/// Example: with T15 as double holding 2.5, Getter(15) returns a boxed 2.5, and Getter(16)
	/// throws.
	/// </summary>
	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  case 1:
					return _field1;
			  case 2:
					return _field2;
			  case 3:
					return _field3;
			  case 4:
					return _field4;
			  case 5:
					return _field5;
			  case 6:
					return _field6;
			  case 7:
					return _field7;
			  case 8:
					return _field8;
			  case 9:
					return _field9;
			  case 10:
					return _field10;
			  case 11:
					return _field11;
			  case 12:
					return _field12;
			  case 13:
					return _field13;
			  case 14:
					return _field14;
			  case 15:
					return _field15;
			  default:
					// Index 16 and above, or any negative index, reaches this throw.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               _field0 = GetCompatibleValue<T0>(value);
               break;
           case 1:
               _field1 = GetCompatibleValue<T1>(value);
               break;
           case 2:
               _field2 = GetCompatibleValue<T2>(value);
               break;
           case 3:
               _field3 = GetCompatibleValue<T3>(value);
               break;
           case 4:
               _field4 = GetCompatibleValue<T4>(value);
               break;
           case 5:
               _field5 = GetCompatibleValue<T5>(value);
               break;
           case 6:
               _field6 = GetCompatibleValue<T6>(value);
               break;
           case 7:
               _field7 = GetCompatibleValue<T7>(value);
               break;
           case 8:
               _field8 = GetCompatibleValue<T8>(value);
               break;
           case 9:
               _field9 = GetCompatibleValue<T9>(value);
               break;
           case 10:
               _field10 = GetCompatibleValue<T10>(value);
               break;
           case 11:
               _field11 = GetCompatibleValue<T11>(value);
               break;
           case 12:
               _field12 = GetCompatibleValue<T12>(value);
               break;
           case 13:
               _field13 = GetCompatibleValue<T13>(value);
               break;
           case 14:
               _field14 = GetCompatibleValue<T14>(value);
               break;
           case 15:
               // Index 15 is the highest write case, stored through T15.
               _field15 = GetCompatibleValue<T15>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	/// <summary>
	/// Builds the sixteen-entry list. Position 15 holds T15, matching _field15.
	/// </summary>
	protected override void InitialTypeInfo()
	{
		var typeInfo = new List<Type>
		{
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
		};

		// Hands sixteen types to the base, matching the count 16 in both constructors.
		SetTypeInfo(typeInfo);
	}
}
#endregion
