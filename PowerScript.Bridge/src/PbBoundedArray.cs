/*
 * Fixed-size one- or two-dimensional array stored in a CLR array that ArrayEx.CreateInstance fills
 * in advance. Besides indexed access, it keeps a write cursor: Add stores at the cursor's flat
 * position and advances it. Each AssignFrom resets the cursor, adds source elements in order until
 * the array is full, then pads with defaults. GetIndexs maps a flat index to a row and column in
 * column order, respecting the array's base, and both Get and Add use it.
 */
using DallaVo.Data;
using System;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
    internal class PbBoundedArray<T> : PbArrayBase<T>
    {
        private readonly T[] _oneDimension;
        private readonly T[,] _twoDimension;

        private readonly int _length1;
        private readonly int _length2;
        /// <summary>
        /// The next flat external position that Add writes to; it starts at the array base.
        /// </summary>
        private int _currentIndex;

        public PbBoundedArray(int length, bool zeroBased)
            : base(PbArrayKind.OneDimensionBounded, 1, zeroBased)
        {
            _length1 = length;
            _currentIndex = zeroBased ? 0 : 1;

            _oneDimension = ArrayEx.CreateInstance<T>(length);
        }

        public PbBoundedArray(int length1, int length2, bool zeroBased)
            : base(PbArrayKind.TwoDimensionBounded, 2, zeroBased)
        {
            _length1 = length1;
            _length2 = length2;
            _currentIndex = zeroBased ? 0 : 1;

            _twoDimension = ArrayEx.CreateInstance<T>(length1, length2);
        }

        /// <summary>
        /// For two dimensions this is the total cell count, for example 6 for a 2x3 array.
        /// </summary>
        public override int Length => _oneDimension?.Length ?? _twoDimension.Length;

        /// <summary>
        /// There is no bounds check: adding past the last position makes the storage array access
        /// throw.
        /// </summary>
        public override void Add(T value)
        {
            var indexs = GetIndexs(_currentIndex);

            if (Rank == 1)
                SetValue(value, indexs[0]);
            else
                SetValue(value, indexs[ 0], indexs[ 1]);

            _currentIndex++;
        }

        public override T Get(int index)
        {
            T value;
            var indexs = GetIndexs(index);

            if (Rank == 1)
                value = GetValue(indexs[0]);
            else
                value = GetValue(indexs[0], indexs[1]);

            return value;
        }

        /// <summary>
        /// Maps a flat external index to external [row, column] indexes, filling column by column;
        /// one-dimensional indexes pass through unchanged.
        /// </summary>
        private List<int> GetIndexs(int index)
        {
            List<int> response = new List<int>();
            if (Rank == 1)
                response.Add(index);
            else
            {
                //zero-based = 0
                //non-zero = 1
                if (IsZeroBased)
                {
                    // Zero-based example with 2 rows: index 3 gives column ceil(4/2)-1 = 1 and row
                    // 3-2 = 1, so [1,1].
                    if (index < _length1)
                        response.AddRange(new List<int> { index, 0 });
                    else
                    {
                        int j1 = (int)Math.Ceiling((double)(index + 1) / _length1) - 1;
                        int i1 = index - (_length1 * j1);
                        response.AddRange(new List<int> { i1, j1 });
                    }
                }
                else
                {
                    //hard emulation to recalculate the 2 dimensional indexer base on the PB index and internalIndex
                    if (index <= _length1)
                        response.AddRange(new List<int> { index, 1 });
                    else
                    {
                        // One-based example with 2 rows: index 3 gives column ceil(3/2) = 2 and
                        // row 3-2 = 1, so [1,2]; index 4 gives [2,2]. Indexes up to the row count
                        // stay in column 1.
                        int j1 = (int)Math.Ceiling((double)index / _length1);
                        int i1 = index - (_length1 * (j1 - 1));
                        response.AddRange(new List<int> { i1, j1 });
                    }
                }
            }
            return response;
        }

        public override T GetValue(int index)
        {
            CheckDimension(1);

            index = GetInternalIndex(index);

            return _oneDimension[index];
        }

        public override T GetValue(int index1, int index2)
        {
            CheckDimension(2);

            index1 = GetInternalIndex(index1);
            index2 = GetInternalIndex(index2);

            return _twoDimension[index1, index2];
        }

        public override void SetValue(T value, int index)
        {
            CheckDimension(1);

            index = GetInternalIndex(index);

            _oneDimension[index] = value;
        }

        public override void SetValue(T value, int index1, int index2)
        {
            CheckDimension(2);

            index1 = GetInternalIndex(index1);
            index2 = GetInternalIndex(index2);

            _twoDimension[index1, index2] = value;
        }

        public override int GetLowerBound(int dimension)
        {
            return GetBound(dimension, true);
        }

        public override int GetUpperBound(int dimension)
        {
            return GetBound(dimension, false);
        }

        /// <summary>
        /// Returns the CLR bound shifted to the external base; for example, a one-based array of 3
        /// reports bounds 1 and 3. An unsupported dimension gives -1.
        /// </summary>
        private int GetBound(int dimension, bool isLower)
        {
            if (Rank == 1 && dimension == 0)
            {
                int length = isLower ? _oneDimension.GetLowerBound(dimension) : _oneDimension.GetUpperBound(dimension);

                return GetExternalIndex(length);
            }

            if (Rank == 2)
            {
                if (dimension == 0 || dimension == 1)
                {
                    int length = isLower ? _twoDimension.GetLowerBound(dimension) : _twoDimension.GetUpperBound(dimension);

                    return GetExternalIndex(length);
                }
            }
            return -1;
        }

        public override void AssignFrom(PbArrayBase<T> source)
        {
            // Reads the source by its own external indexes and writes through Add, so both bases
            // are honoured; resetting the cursor makes the copy overwrite from the first position.
            var source_zeroBased = source.IsZeroBased ? 0 : 1;
            var source_upperBound = source.IsZeroBased ? source.Length : source.Length + 1;

            var target_zeroBased = IsZeroBased ? 0 : 1;
            var target_upperBound = IsZeroBased ? Length : Length + 1;

            _currentIndex = IsZeroBased ? 0 : 1;

            for (int i = source_zeroBased; i < source_upperBound; i++)
            {
                // Stops when the target is full and drops the extra source elements.
                if (_currentIndex >= target_upperBound)
                    break;
                Add(source.Get(i));
            }

            // Pads the rest only when the source was shorter. Example: a one-based target of 4
            // filled from a source of 2 adds the two values at 1 and 2, then defaults at 3 and 4.
            if (source.Length < Length)
            {
                while (_currentIndex < target_upperBound)
                    Add(PbDefault.DefaultValue<T>());
            }
        }

        public override void AssignFrom(T[] source)
        {
            // External exclusive upper bound. The loop starts at 0, so it stops after Length
            // elements.
            var target_upperBound = IsZeroBased ? Length : Length + 1;

            _currentIndex = IsZeroBased ? 0 : 1;

            for (int i = 0; i < source.Length; i++)
            {
                // Compares the zero-based loop counter with Length, so at most Length elements are
                // added whatever the base.
                if (i >= Length)
                    break;
                Add(source[i]);
            }

            //invoke DefaultValue to the remaining array
            if (source.Length < target_upperBound)
            {
                while (_currentIndex < target_upperBound)
                    Add(PbDefault.DefaultValue<T>());
            }
        }

        public override void AssignFrom(T[,] source)
        {
            var target_upperBound = IsZeroBased ? Length : Length + 1;

            _currentIndex = IsZeroBased ? 0 : 1;

            int count = 0;
            // Flattens the source column by column, in the same order as ArrayEx, and stops after
            // Length elements.
            for (int j = 0; j < source.GetLength(1); j++)
            {
                for (int i = 0; i < source.GetLength(0); i++)
                {
                    if (count >= Length)
                        break;

                    Add(source[i, j]);
                    count++;
                }
            }

            //invoke DefaultValue to the remaining array
            if (source.Length < target_upperBound)
            {
                while (_currentIndex < target_upperBound)
                    Add(PbDefault.DefaultValue<T>());
            }
        }
    }
}
