using System;
using System.Buffers;
using System.IO;

namespace RalmeLia.Data
{
    /// <summary>
    /// A linked segment backed by a rented pooled array. After a load, Memory spans only the bytes
    /// actually loaded, although the rented array can be longer than size.
    /// </summary>
    internal sealed class SysJsonSequenceSegment : ReadOnlySequenceSegment<byte>
    {
        public SysJsonSequenceSegment(int size, SysJsonSequenceSegment? preSegment = null)
        {
            BufferSize = size;
            Buffer = ArrayPool<byte>.Shared.Rent(size);
            Memory = new ReadOnlyMemory<byte>(Buffer);
            PreSegment = preSegment;
            RunningIndex = 0;
        }

        private SysJsonSequenceSegment? _next;

        private SysJsonSequenceSegment? _pre;
        public SysJsonSequenceSegment? PreSegment
        {
            get => this._pre;
            set
            {
                this._pre = value;
                // RunningIndex follows on from the previous segment's end, measured by the
                // previous segment's BufferCount. With no previous segment the current
                // RunningIndex is kept.
                RunningIndex = (value?.RunningIndex + value?.BufferCount) ?? RunningIndex;
            }
        }

        public SysJsonSequenceSegment? NextSegment
        {
            get => this._next;
            set
            {
                this._next = value;
                this.Next = this._next;
            }
        }

        public byte[] Buffer { get; }

        /// <summary>
        /// Gets the number of bytes read into the buffer at most.
        /// 获取每次读取缓冲区的最大字节数
        /// </summary>
        public int BufferSize { get; }

        /// <summary>
        /// Gets or sets the start index of the buffer.
        /// 获取或设置读取缓冲区的起始索引
        /// </summary>
        public int StartIndex { get; set; } = 0;

        /// <summary>
        /// The number of current buffer bytes.
        /// 当前段缓冲区字符数
        /// </summary>
        public int BufferCount { get; private set; } = 0;

        /// <summary>
        /// The Spans for the current segment.
        /// 返回当前段的Span
        /// </summary>
        public ReadOnlySpan<byte> Span()
        {
            return Memory.Span;
        }

        /// <summary>
        /// Restore Initial Parameters, Increase Utilization
        /// 恢复初始参数，增加利用率
        /// </summary>
        public void Reset()
        {
            BufferCount = 0;
            StartIndex = 0;
            PreSegment = null;
            NextSegment = null;
        }

        /// <summary>
        /// Load Data Blocks from Input Streams
        /// 从输入流加载数据块
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public int Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException();
            // You must reset the read position before each read
            // 每次读取之前必须重置读取位置
            BufferCount = stream.Read(Buffer, 0, BufferSize);
            Memory = new ReadOnlyMemory<byte>(Buffer, 0, BufferCount);
            StartIndex = 0;
            return BufferCount;
        }

        /// <summary>
        /// Update Read Start Index
        /// 更新读取起始索引
        /// </summary>
        /// <param name="consumedBytes"></param>
        public void UpdateStartIndex(long consumedBytes)
        {
            // consumedBytes is an absolute position across the whole stream.
            if (consumedBytes == 0)
                return;
            // Cross-segment Services
            if (consumedBytes >= RunningIndex + BufferCount)
            {
                // When the consumed position reaches or passes the end of this segment's data, the
                // whole segment counts as used. Example: RunningIndex 4096 and BufferCount 4096
                // with consumed 9000 gives StartIndex 4096.
                StartIndex = BufferCount;
                return;
            }
            // Element length in the current segment
            // The value of consumedBytes changes when it crosses the segment and requires special treatment.
            // 当前段中元素长度      跨段时consumedBytes值会发生变化，需要特殊处理
            StartIndex = (int)(consumedBytes - RunningIndex);
        }

        /// <summary>
        /// Is it over?
        /// 是否已经结束
        /// </summary>
        /// <returns></returns>
        public bool Done()
        {
            return StartIndex == BufferCount;
        }

        /// <summary>
        /// update currnet segment runningIndex
        /// 更新当前段的运行索引
        /// </summary>
        /// <param name="runningIndex"></param>
        public void SetRunningIndex(long runningIndex)
        {
            RunningIndex = runningIndex;
        }
    }

}
