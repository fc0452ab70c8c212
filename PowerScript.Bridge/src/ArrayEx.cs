/*
 * Builds default-filled CLR arrays and copies values between PbArray wrappers and one- or
 * two-dimensional CLR arrays. Every Assign overload returns null for a null source and creates a
 * target when none is given. Otherwise it copies the source into the target, and where the target
 * is a CLR array it fills any slots the source leaves over with PbDefault values. When a
 * two-dimensional array is flattened or filled from a flat sequence, the order is column by
 * column, with the row index varying fastest; GetPbIndexs turns a flat position into that row and
 * column. Because target is passed by value, callers must keep the returned reference rather than
 * rely on their own variable.
 */
using DallaVo.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PowerScript.Bridge
{
    public static class ArrayEx
    {
        /// <summary>
        /// Create an PbArray instance in normal C# (use this to avoid repeatly invok PbDefault.DefaultValue<T>())
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="length"></param>
        /// <returns></returns>
        public static T[] CreateInstance<T>(int length)
        {
            // Uses three fill strategies. Primitives and decimal keep the CLR zero values. Strings
            // and nullable primitives or decimals repeat one shared default, which is harmless
            // because strings are immutable and nullables are copied by value. Every other type
            // calls PbDefault.DefaultValue once per slot.
            Type type = typeof(T);
            var tCode = Type.GetTypeCode(type);
            if (type.IsPrimitive || tCode == TypeCode.Decimal)
                return new T[length];

            bool isSimpleValueType = false;
            if (tCode == TypeCode.String)
            {
                isSimpleValueType = true;
            }
            else
            {
                var utype = Nullable.GetUnderlyingType(type);
                if (utype != null)
                {
                    var tUCode = Type.GetTypeCode(utype);
                    isSimpleValueType = utype.IsPrimitive || tUCode == TypeCode.Decimal;
                }
            }
            if (isSimpleValueType)
                return Enumerable.Repeat(PbDefault.DefaultValue<T>(), length).ToArray();

            T[] array = new T[length];
            // A separate call per element means slots don't share one object whenever DefaultValue
            // creates a new one on each call.
            for (int i = 0; i < length; i++)
                array[i] = PbDefault.DefaultValue<T>();
            return array;
        }

        /// <summary>
        /// Create an PbArray instance in normal C#
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="length1"></param>
        /// <param name="length2"></param>
        /// <returns></returns>
        public static T[,] CreateInstance<T>(int length1, int length2)
        {
            Type type = typeof(T);
            var tCode = Type.GetTypeCode(type);
            if (type.IsPrimitive || tCode == TypeCode.Decimal)
                return new T[length1, length2];

            bool isSimpleValueType = false;
            if (tCode == TypeCode.String)
            {
                isSimpleValueType = true;
            }
            else
            {
                var utype = Nullable.GetUnderlyingType(type);
                if (utype != null)
                {
                    var tUCode = Type.GetTypeCode(utype);
                    isSimpleValueType = utype.IsPrimitive || tUCode == TypeCode.Decimal;
                }
            }

            // Computed once up front but used only for the simple types; for other types the loop
            // calls DefaultValue per cell.
            T sampleValue = PbDefault.DefaultValue<T>();
            T[,] array = new T[length1, length2];
            for (int i = 0; i < length1; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    if (isSimpleValueType)
                        array[i, j] = sampleValue;
                    else
                        array[i, j] = PbDefault.DefaultValue<T>();
                }
            }
            return array;
        }

        public static PbArray<T> Assign<T>(this PbArray<T> target, PbArray<T> source)
        {
            // A null source yields null. The assignment to target only changes the local
            // parameter, so the caller sees the null only through the return value.
            if (source == null)
            {
                target = null;
                return target;
            }

            // A missing target becomes a new PbArray that the internal array then fills.
            if (target == null)
                target = new PbArray<T>();

            // Copying is delegated to the internal array, whose AssignFrom decides sizing, base
            // translation and padding.
            target.InternalPbArray.AssignFrom(source.InternalPbArray);
            return target;
        }

        public static PbArray<T> Assign<T>(this PbArray<T> target, T[] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            if (target == null)
                target = new PbArray<T>();

            target.InternalPbArray.AssignFrom(source);
            return target;
        }

        public static PbArray<T> Assign<T>(this PbArray<T> target, T[,] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            if (target == null)
                target = new PbArray<T>();

            target.InternalPbArray.AssignFrom(source);
            return target;
        }

        public static T[] Assign<T>(this T[] target, PbArray<T> source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            // A null target is sized to the source length, so nothing is cut off or padded.
            if (target == null)
                target = new T[source.Length];

            //set the end boundary of the source
            int sourceEndBoundary = source.InternalPbArray.IsZeroBased ? source.Length : source.Length + 1;
            //set the loop increment even thought the Start boundary is 0
            int sourceLoopIncrement = source.InternalPbArray.IsZeroBased ? 0 : 1;

            // For a 1-based source the loop runs from 1 through Length, and each i is shifted down
            // by one to give the target slot.
            for (int i = sourceLoopIncrement; i < sourceEndBoundary; i++)
            {
                // Stops once the target is full and drops the extra source elements. Example: a
                // one-based source of 3 and a target of 2 fill target[0] and target[1] with i=1,2,
                // and i=3 breaks.
                if (i - sourceLoopIncrement >= target.Length)
                    break;

                target[i - sourceLoopIncrement] = source.InternalPbArray.Get(i);
            }

            //invokes DefaultValue to the remaining items
            if (source.Length < target.Length)
            {
                // Padding starts right after the last copied slot. Example: a source of length 3
                // and a target of length 5 give defaults at target[3] and target[4].
                for (int i = source.Length; i < target.Length; i++)
                    target[i] = PbDefault.DefaultValue<T>();
            }

            return target;
        }

        public static T[,] Assign<T>(this T[,] target, PbArray<T> source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }

            if (target == null)
            {
                // A rank-1 source becomes a single row; otherwise the target takes its dimensions
                // from the source's upper bounds.
                if (source.InternalPbArray.Rank == 1)
                    target = new T[1, source.Length];
                else
                    target = new T[source.GetUpperBound(0), source.GetUpperBound(1)];
            }

            //set the end boundary of the source
            int sourceEndBoundary = source.InternalPbArray.IsZeroBased ? source.Length : source.Length + 1;
            //set the loop increment even thought the Start boundary is 0
            int sourceLoopIncrement = source.InternalPbArray.IsZeroBased ? 0 : 1;

            for (int i = sourceLoopIncrement; i < sourceEndBoundary; i++)
            {
                // Stops when the flat position reaches the target's total cell count.
                if (i - sourceLoopIncrement >= target.Length)
                    break;

                //gets the corresponding 2 dimensional indexes
                var indexes = GetPbIndexs(target, i - sourceLoopIncrement);
                // The position i - sourceLoopIncrement is zero-based whatever the source base, so
                // GetPbIndexs maps it column by column. Example: in a 2x3 target, position 3 lands
                // at [1,1].
                target[indexes[0], indexes[1]] = source.InternalPbArray.Get(i);
            }

            //invokes DefaultValue to the remaining items
            if (source.Length < target.Length)
            {
                for (int i = source.Length; i < target.Length; i++)
                {
                    // Pads the cells after the last copied position, in the same column order.
                    var indexes = GetPbIndexs(target, i);
                    target[indexes[0], indexes[1]] = PbDefault.DefaultValue<T>();
                }
            }

            return target;
        }

        public static T[] Assign<T>(this T[] target, T[] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            if (target == null)
                target = new T[source.Length];

            for (int i = 0; i < source.Length; i++)
            {
                // Copies the shorter of the two lengths; extra source elements are dropped.
                if (i >= target.Length)
                    break;

                target[i] = source[i];
            }

            //invokes DefaultValue to the remaining items
            if (source.Length < target.Length)
            {
                for (int i = source.Length; i < target.Length; i++)
                    target[i] = PbDefault.DefaultValue<T>();
            }

            return target;
        }

        public static T[] Assign<T>(this T[] target, T[,] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            if (target == null)
                target = new T[source.Length];

            // Flattens column by column. For a 2x2 source the order is [0,0], [1,0], [0,1], [1,1].
            int count = 0;
            for (int j = 0; j < source.GetLength(1); j++)
            {
                for (int i = 0; i < source.GetLength(0); i++)
                {
                    // Once the target is full, each remaining inner loop ends at its first step,
                    // so nothing more is copied.
                    if (count >= target.Length)
                        break;

                    target[count] = source[i, j];
                    count++;
                }
            }
            //invokes DefaultValue to the remaining items
            if (source.Length < target.Length)
            {
                // source.Length is the total cell count, so padding starts right after the last
                // flattened element.
                for (int i = source.Length; i < target.Length; i++)
                    target[i] = PbDefault.DefaultValue<T>();

            }

            return target;
        }

        public static T[,] Assign<T>(this T[,] target, T[,] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            // A null target takes the source's shape, which makes the copy exact.
            if (target == null)
                target = new T[source.GetLength(0), source.GetLength(1)];

            var pUpper1 = target.GetUpperBound(0);
            var pUpper2 = target.GetUpperBound(1);

            var sUpper1 = source.GetUpperBound(0);
            var sUpper2 = source.GetUpperBound(1);

            // Walks every target cell. Cells that also exist in the source copy across at the same
            // coordinates, the rest get defaults, and source cells outside the target are ignored.
            // Example: a 2x2 target filled from a 1x3 source copies [0,0] and [0,1] and defaults
            // [1,0] and [1,1].
            for (int k = 0; k <= pUpper2; k++)
            {
                for (int j = 0; j <= pUpper1; j++)
                {
                    if (k <= sUpper2 && j <= sUpper1)
                    {
                        //source and target array has corresponding values inside
                        target[j, k] = source[j, k];
                        continue;
                    }

                    //initialize the remaining items of target
                    target[j, k] = PbDefault.DefaultValue<T>();
                }
            }
            return target;
        }

        public static T[,] Assign<T>(this T[,] target, T[] source)
        {
            if (source == null)
            {
                target = null;
                return target;
            }
            // A null target becomes one row that holds the whole source.
            if (target == null)
                target = new T[1, source.Length];

            var pUpper1 = target.GetUpperBound(0);
            var pUpper2 = target.GetUpperBound(1);

            int count = 0;
            // Fills column by column, taking source elements in order; once they run out, every
            // further cell gets a default. Example: a 2x2 target from {a,b,c} gives [0,0]=a,
            // [1,0]=b, [0,1]=c and [1,1]=default.
            for (int k = 0; k <= pUpper2; k++)
            {
                for (int j = 0; j <= pUpper1; j++)
                {
                    if (source.Length > 0 && count < source.Length)
                    {
                        target[j, k] = source[count++];
                        continue;
                    }

                    target[j, k] = PbDefault.DefaultValue<T>();
                }
            }
            return target;
        }

        /// <summary>
        /// Turns a zero-based flat position into a [row, column] pair in column order, using the
        /// row count as the column height: column = ceil((index+1)/rows) - 1 and row = index -
        /// rows*column. Example with 2 rows: index 5 gives column ceil(6/2)-1 = 2 and row 5-4 = 1,
        /// so [1,2]. Positions inside the first column map straight to [index, 0].
        /// </summary>
        private static List<int> GetPbIndexs<T>(T[,] target, int index)
        {
            List<int> response = new List<int>();
            if (index < target.GetLength(0))
                response.AddRange(new List<int> { index, 0 });
            else
            {
                int j1 = (int)Math.Ceiling((double)(index + 1) / target.GetLength(0)) - 1;
                int i1 = index - (target.GetLength(0) * j1);
                response.AddRange(new List<int> { i1, j1 });
            }
            return response;
        }
    }
}
