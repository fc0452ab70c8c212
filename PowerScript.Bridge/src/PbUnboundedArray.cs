/*
 * One-dimensional array backed by a List that grows on demand. Reading or writing any index past
 * the end first extends the list with PbDefault values up to that index, while Add appends.
 * Two-index operations fail the rank check. Each AssignFrom clears the list, sizes it to the
 * source length and copies element by element, so the result takes the source's length.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
    internal class PbUnboundedArray<T> : PbArrayBase<T>
    {
        private readonly List<T> _internalArray;

        public PbUnboundedArray(bool zeroBased) : base(PbArrayKind.OneDimensionUnbounded, 1, zeroBased)
        {
            _internalArray = new List<T>();
        }

        public override int Length => _internalArray.Count;

        public override void Add(T value)
        {
            _internalArray.Add(value);
        }

        public override int GetLowerBound(int dimension)
        {
            // The lower bound is the base even when the array is empty; other dimensions give -1.
            return dimension == 0 ? (IsZeroBased ? 0 : 1) : -1;
        }

        public override int GetUpperBound(int dimension)
        {
            if (dimension == 0)
            {
                // An empty array gives -1 in either base; otherwise this is the last external
                // index, for example 3 for a one-based list of 3.
                if (_internalArray.Count == 0)
                    return -1;
                return IsZeroBased ? _internalArray.Count - 1 : _internalArray.Count;
            }
            return -1;
        }

        public override T GetValue(int index)
        {
            CheckDimension(1);

            index = GetInternalIndex(index);

            // A read grows the list too: reading external index 5 from an empty one-based array
            // adds 5 defaults and returns the last one.
            Resize(index);

            return _internalArray[index];
        }

        public override T GetValue(int index1, int index2)
        {
            // Rank is always 1 here, so this call throws NotTwoDimensionalException.
            CheckDimension(2);

            return default(T);
        }

        public override void SetValue(T value, int index)
        {
            CheckDimension(1);

            index = GetInternalIndex(index);

            Resize(index);

            _internalArray[index] = value;
        }

        public override void SetValue(T value, int index1, int index2)
        {
            CheckDimension(2);
        }

        /// <summary>
        /// Appends defaults until zeroBasedIndex is a valid position; a negative index adds
        /// nothing.
        /// </summary>
        private void Resize(int zeroBasedIndex)
        {
            while (zeroBasedIndex >= _internalArray.Count)
                _internalArray.Add(PbDefault.DefaultValue<T>());
        }

        public override void AssignFrom(PbArrayBase<T> source)
        {
            _internalArray.Clear();
            // Sizes the list to the source length so the loop can assign by position. An empty
            // source gives Resize(-1) and an empty list.
            Resize(source.Length - 1);

            var source_zeroBased = source.IsZeroBased ? 0 : 1;
            var source_upperBound = source.IsZeroBased ? source.Length : source.Length + 1;

            for (int i = source_zeroBased; i < source_upperBound; i++)
            {
                // Writes by zero-based position into the pre-sized list, whatever either array's
                // base.
                _internalArray[i - source_zeroBased] = source.Get(i);
            }
        }

        public override void AssignFrom(T[] source)
        {
            _internalArray.Clear();
            Resize(source.Length - 1);

            for (int i = 0; i < source.Length; i++)
            {
                // Writes by zero-based position into the pre-sized list, whatever this array's
                // base.
                _internalArray[i] = source[i];
            }
        }

        public override void AssignFrom(T[,] source)
        {
            _internalArray.Clear();
            Resize(source.Length - 1);

            int count = 0;
            for (int j = 0; j < source.GetLength(1); j++)
            {
                for (int i = 0; i < source.GetLength(0); i++)
                {
                    // Flattens column by column, in the same order as the other two-dimensional
                    // copies.
                    _internalArray[count] = source[i, j];
                    count++;
                }
            }
        }
    }
}
