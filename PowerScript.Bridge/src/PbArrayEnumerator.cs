/*
 * Enumerates a PbArrayBase through its Get method, walking external indexes from the lower bound
 * (0 or 1) up to Length - 1 or Length, so each element is yielded once in flat order. After the
 * last element, Current resets to default and MoveNext keeps returning false until Reset.
 */
using System.Collections;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
    internal class PbArrayEnumerator<T> : IEnumerator<T>
    {
        private int _currentIndex;
        private readonly PbArrayBase<T> _internalPbArray;

        public PbArrayEnumerator(PbArrayBase<T> internalPbArray)
        {
            _internalPbArray = internalPbArray;
            // Sets the starting index, so a new enumerator is ready to use without an explicit
            // Reset.
            Reset();
        }

        public T Current { get; private set; }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (_internalPbArray.IsZeroBased && _currentIndex <= _internalPbArray.Length - 1)
            {
                Current = _internalPbArray.Get(_currentIndex++);
                return true;
            }

            if (!_internalPbArray.IsZeroBased && _currentIndex <= _internalPbArray.Length)
            {
                Current = _internalPbArray.Get(_currentIndex++);
                return true;
            }

            Current = default(T);
            return false;
        }

        public void Reset()
        {
            //zero-based = 0
            //non-zero = 1
            _currentIndex = _internalPbArray.IsZeroBased ? 0 : 1;
            Current = default(T);
        }

        public void Dispose()
        { }
    }
}
