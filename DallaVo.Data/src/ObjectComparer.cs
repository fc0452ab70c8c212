/*
 * Compares two boxed values for ordering. Null sorts before any non-null value and two nulls are
 * equal; otherwise the runtime type of xValue picks which CompareTo runs.
 */
using System;
using System.Collections.Generic;

namespace DallaVo.Data
{
	internal class ObjectComparer : IComparer<object>
	{
		#region IComparer<object> Members

		public int Compare(object xValue, object yValue)
		{
			if (xValue == null)
			{
				if (yValue == null)
				{
					return 0;
				}
				return -1;
			}

			if (yValue == null)
			{
				return 1;
			}

			// Each branch calls that type's CompareTo(object), which throws ArgumentException when
			// yValue is of another type, as with int 5 against long 5L.
			if (xValue is short) return ((short)xValue).CompareTo(yValue);
			if (xValue is int) return ((int)xValue).CompareTo(yValue);
			if (xValue is long) return ((long)xValue).CompareTo(yValue);
			if (xValue is string) return ((string)xValue).CompareTo(yValue);
			if (xValue is float) return ((float)xValue).CompareTo(yValue);
			if (xValue is double) return ((double)xValue).CompareTo(yValue);
			if (xValue is decimal) return ((decimal)xValue).CompareTo(yValue);
			if (xValue is sbyte) return ((sbyte)xValue).CompareTo(yValue);
			if (xValue is DateTime) return ((DateTime)xValue).CompareTo(yValue);
			if (xValue is TimeSpan) return ((TimeSpan)xValue).CompareTo(yValue);
			if (xValue is char) return ((char)xValue).CompareTo(yValue);
			if (xValue is byte) return ((byte)xValue).CompareTo(yValue);
			if (xValue is ushort) return ((ushort)xValue).CompareTo(yValue);
			if (xValue is uint) return ((uint)xValue).CompareTo(yValue);
			if (xValue is ulong) return ((ulong)xValue).CompareTo(yValue);
			if (xValue is bool) return ((bool)xValue).CompareTo(yValue);

			// Types not listed, such as Guid, end here.
			throw new InvalidOperationException("Unsupported data type for search.");
		}

		#endregion
	}
}
