using System;
using System.Collections.Generic;

namespace RalmeLia.Data;

#region Properties
/// <summary>
/// One-slot record, index 0. Same pattern as the four-slot record in DynamicModel.cs;
/// DynamicModelBaseFactory picks it for a single column.
/// </summary>
internal sealed class DynamicModel<T0> : DynamicModelBase
{
	private T0 _field0;

	/// <summary>
	/// The slot count 1 passed to the base must match the field and the switch cases below.
	/// </summary>
	public DynamicModel():base(1)
	{
	}

	public DynamicModel(object[] values) : base(values, 1)
	{
	}

	protected override object Getter(int index)
   {
       switch (index)
       {
			  case 0:
					return _field0;
			  default:
					// Any index but 0, such as 1 or -1, throws IndexOutOfRangeException.
					throw new IndexOutOfRangeException();
		}
	}

	protected override void Setter(int index, object value)
   {
       switch (index)
       {
           case 0:
               // The value is converted to T0 before it is stored, so the field never holds
               // another type.
               _field0 = GetCompatibleValue<T0>(value);
               break;
			  default:
					throw new IndexOutOfRangeException();
		}
	}

	protected override void InitialTypeInfo()
	{
		// Entry order is slot order; entry 0 describes _field0.
		var typeInfo = new List<Type>
		{
			typeof(T0),
		};

		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Two-slot record, indices 0 and 1.
/// </summary>
internal sealed class DynamicModel<T0, T1> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;

	/// <summary>
	/// The count 2 must match the two fields, getter arms and setter cases.
	/// </summary>
	public DynamicModel():base(2)
	{
	}

	public DynamicModel(object[] values) : base(values, 2)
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
			  default:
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
		};

		SetTypeInfo(typeInfo);
	}
}
#endregion

#region Properties
/// <summary>
/// Three-slot record, indices 0 to 2.
/// </summary>
internal sealed class DynamicModel<T0, T1, T2> : DynamicModelBase
{
	private T0 _field0;
	private T1 _field1;
	private T2 _field2;

	/// <summary>
	/// The count 3 must match the three fields, getter arms and setter cases.
	/// </summary>
	public DynamicModel():base(3)
	{
	}

	public DynamicModel(object[] values) : base(values, 3)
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
			  default:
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
		};

		SetTypeInfo(typeInfo);
	}
}
#endregion
