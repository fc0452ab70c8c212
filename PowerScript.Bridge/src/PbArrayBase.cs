/*
 * Common base for one- and two-dimensional arrays that may be zero-based or one-based. The kind,
 * rank and base are fixed at construction. It declares the element, bound and bulk-copy operations
 * and translates between the external index callers use and the zero-based index of the storage.
 */
namespace PowerScript.Bridge
{
    internal abstract class PbArrayBase<T>
    {
        protected readonly PbArrayKind _arrayKind;

        protected PbArrayBase(PbArrayKind arrayKind, int rank, bool zeroBased)
        {
            _arrayKind = arrayKind;
            Rank = rank;
            IsZeroBased = zeroBased;
        }

        public int Rank { get; }
        public bool IsZeroBased { get; }

        public abstract int Length { get; }
        public abstract void Add(T value);

        /// <summary>
        /// A flat read by external index. By default it is treated as a one-dimensional read, and
        /// two-dimensional arrays override it.
        /// </summary>
        public virtual T Get(int index)
        {
            return GetValue(index);
        }
        public abstract T GetValue(int index);
        public abstract T GetValue(int index1, int index2);
        public abstract void SetValue(T value, int index);
        public abstract void SetValue(T value, int index1, int index2);

        public abstract int GetLowerBound(int dimension);
        public abstract int GetUpperBound(int dimension);

        public abstract void AssignFrom(PbArrayBase<T> source);
        public abstract void AssignFrom(T[] source);
        public abstract void AssignFrom(T[,] source);

        /// <summary>
        /// Example: on a one-based array, external index 3 becomes storage slot 2; on a zero-based
        /// array the index is unchanged.
        /// </summary>
        protected int GetInternalIndex(int index)
        {
            //1d (1->0)
            //2d (1,1->0,0)
            return IsZeroBased ? index : index - 1;
        }

        protected int GetExternalIndex(int index)
        {
            //1d (0->1)
            //2d (0,0->1,1)
            return IsZeroBased ? index : index + 1;
        }

        /// <summary>
        /// Throws when the requested rank differs from Rank, for example a two-index call on a
        /// one-dimensional array. A mismatched rank other than 1 or 2 returns without error.
        /// </summary>
        protected void CheckDimension(int rank)
        {
            if (rank == Rank)
                return;

            if (rank == 1)
                throw new NotOneDimensionalException();
            if (rank == 2)
                throw new NotTwoDimensionalException();
        }
    }
}
