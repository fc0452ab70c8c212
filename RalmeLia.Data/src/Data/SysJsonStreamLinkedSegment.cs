/*
 * Keeps the chain of buffer segments being parsed, drawing segments from a process-wide pool and
 * returning them once fully consumed. GetValidatedSegment appends a segment at the end.
 * UpdateStartIndex moves the read position forward by an absolute consumed-byte count and drops
 * finished segments from the front. HoldSegment marks a position, GetHoldSegmentSequence returns
 * the bytes from that mark as one ReadOnlySequence, and CancelHoldSegments releases it. While a
 * hold is active, consumed segments are not returned to the pool.
 */
using System;
using System.Buffers;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    // Simplified version of MemoryPool for linked segments

    internal class SysJsonStreamLinkedSegment
    {
        /// <summary>
        /// The pool is static and synchronised, so it is shared by every reader in the process.
        /// </summary>
        private static class SegmentPool
        {
            private static readonly Stack<SysJsonSequenceSegment> _segments
                = new();

            public static SysJsonSequenceSegment? Get()
            {
                SysJsonSequenceSegment? segment = null;
                lock (_segments)
                {
                    if (_segments.Count > 0)
                        segment = _segments.Pop();
                }
                if (segment != null)
                {
                    // Reset clears the counts, indexes and links of a recycled segment before
                    // reuse.
                    segment.Reset();
                }
                return segment;
            }

            public static void Return(SysJsonSequenceSegment segment)
            {
                if (segment == null)
                    throw new ArgumentNullException(nameof(segment));
                lock (_segments)
                    _segments.Push(segment);
            }
        }

        /// <summary>
        /// Offset of the marked position inside _holdSegment, or -1 when there is no hold.
        /// </summary>
        private int _holdStartIndex;
        private bool _isHoldSegment;
        private readonly int _segmentSize;
        private SysJsonSequenceSegment? _holdSegment;

        public SysJsonStreamLinkedSegment(int segmentSize)
        {
            _segmentSize = segmentSize;
            _isHoldSegment = false;
            _holdSegment = null;
            _holdStartIndex = -1;
        }

        public SysJsonSequenceSegment? FirstSegment { get; private set; }
        public SysJsonSequenceSegment? LastSegment { get; private set; }

        public SysJsonSequenceSegment GetValidatedSegment(long consumedBytes)
        {
            // Reuses a pooled segment when one is available. In an empty chain the segment starts
            // at consumedBytes. Otherwise the PreSegment setter derives its RunningIndex from the
            // previous last segment, so that segment must already be loaded: for example, 0 plus a
            // 4096-byte load gives 4096.
            var memorySegment = SegmentPool.Get() ?? new SysJsonSequenceSegment(_segmentSize);

            //The Last Segment will only be used once after it ends.
            //最后一个segment会在结束后才会使用
            if (LastSegment == null)
                memorySegment.SetRunningIndex(consumedBytes);
            else
                memorySegment.PreSegment = LastSegment;

            // Links the new segment so that a ReadOnlySequence can run from FirstSegment through
            // it.
            if (LastSegment != null)
                LastSegment.NextSegment = memorySegment;
            LastSegment = memorySegment;

            if (FirstSegment == null)
                FirstSegment = memorySegment;

            // Clearing PreSegment keeps the first segment's RunningIndex, because the setter only
            // recomputes it from a non-null segment.
            FirstSegment.PreSegment = null;
            return memorySegment;
        }

        public void UpdateStartIndex(long consumedBytes)
        {
            if (consumedBytes == 0)
                return;

            // Walks from the front, and consumedBytes is absolute. For example, with two 4096-byte
            // segments at 0 and 4096, a value of 5000 marks the first as done and sets the
            // second's StartIndex to 904.
            var cursorSegment = FirstSegment ?? throw new NullReferenceException();
            do
            {
                cursorSegment.UpdateStartIndex(consumedBytes);
                if (cursorSegment.Done())
                {
                    // During a hold, a finished segment stays out of the pool so it remains
                    // reachable from _holdSegment.
                    if (!this._isHoldSegment)
                        SegmentPool.Return(cursorSegment);

                    FirstSegment = cursorSegment.NextSegment;
                    // Consuming the last segment empties the chain.
                    if (cursorSegment == LastSegment)
                    {
                        FirstSegment = LastSegment = null;
                        break;
                    }
                }
                cursorSegment = cursorSegment.NextSegment;
            }
            while (cursorSegment != null);
        }

        public void HoldSegment(long consumedBytes)
        {
            this._holdSegment = this.FirstSegment;
            // Finds the first segment whose loaded bytes reach consumedBytes, falling back to the
            // last one. For example, 5000 with segments at 0 and 4096 marks offset 904 in the
            // second.
            while (this._holdSegment.RunningIndex + this._holdSegment.BufferCount < consumedBytes && this._holdSegment.NextSegment != null)
            {
                this._holdSegment = this._holdSegment.NextSegment;
            }
            this._holdStartIndex = (int)(consumedBytes - this._holdSegment.RunningIndex);
            this._isHoldSegment = true;
        }

        public ReadOnlySequence<byte> GetHoldSegmentSequence(long consumedBytes)
        {
            // The sequence runs from one byte before the marked offset in the hold segment up to
            // consumedBytes within LastSegment. For example, a mark at offset 10 starts it at
            // index 9.
            if (_holdSegment == null || LastSegment == null)
                throw new NullReferenceException();
            //The last read always starts at the beginning of the array.
            return new ReadOnlySequence<byte>
                   (
                       _holdSegment,
                       this._holdStartIndex - 1,
                       LastSegment!,
                        (int)(consumedBytes - LastSegment.RunningIndex)
                   );
        }

        public void CancelHoldSegments(long consumedBytes)
        {
            if (_holdSegment == null)
                throw new NullReferenceException();

            if (!this._isHoldSegment)
                return;
            // Rewinds the front to the marked segment and offset. With the hold cleared, it then
            // replays the consumed position so that segments finished since the mark go back to
            // the pool.
            this.FirstSegment = this._holdSegment;

            if (FirstSegment != null)
                this.FirstSegment.StartIndex = this._holdStartIndex;
            this._isHoldSegment = false;
            this.UpdateStartIndex(consumedBytes);
            this._holdSegment = null;
            this._holdStartIndex = -1;
        }
    }
}
