/*
 * Feeds a Stream to System.Text.Json's Utf8JsonReader in chunks and carries the reader's state
 * between calls, because the reader itself is a ref struct and cannot be kept in a field. Chunks
 * are loaded into a SysJsonStreamLinkedSegment chain and exposed as a ReadOnlySequence; each
 * recorded read saves the reader state, adds its BytesConsumed to _bytesConsumed and slices that
 * many bytes off the sequence. When a reader runs out of data, MoveNext loads the next chunk and
 * builds a new reader over the longer sequence with the saved state. The hold methods pass the
 * consumed-byte position to the segment chain to mark, fetch or release a held range of input.
 */
using RalmeLia.Data.Properties;
using System.Buffers;
using System.Buffers.Text;
using System.Data;
using System.Reflection.Emit;
using System.Text;
using System.Text.Json;
using System.Xml.Serialization;

namespace RalmeLia.Data
{
    internal class SystJsonStreamReader
    {
        /// <summary>
        /// Bytes loaded from the stream so far; once it equals stream.Length the loaded chunk is
        /// the final block.
        /// </summary>
        private long _readTotal = 0;
        private readonly Stream _stream;
        /// <summary>
        /// Chunk size: 1024 unless the constructor replaces it with the stream length.
        /// </summary>
        private readonly int _bufferSize = 1024;
        /// <summary>
        /// Total bytes consumed by the JSON reader across all chunks, an absolute offset into the
        /// stream that the segment chain works from.
        /// </summary>
        private long _bytesConsumed;
        private bool _isInitReader = false;
        private bool _isFinalBlock = false;

        /// <summary>
        /// Reader state saved after the last recorded read, so a new Utf8JsonReader continues at
        /// the same nesting depth; the default state means the start of the document.
        /// </summary>
        private JsonReaderState _preReaderState = default;
        private ReadOnlySequence<byte> _sequence;
        private readonly SysJsonStreamLinkedSegment _linkedSegment;

        public SystJsonStreamReader(Stream stream)
        {
            _stream = stream;
            _readTotal = 0;

            // Any stream shorter than int.MaxValue bytes is loaded as one chunk of its full
            // length, e.g. a 300-byte stream gives a 300-byte chunk. Reading Length needs a stream
            // that supports it.
            if (stream.Length < int.MaxValue)
            {
                _bufferSize = (int)stream.Length;
            }
            _isInitReader = false;
            _linkedSegment = new SysJsonStreamLinkedSegment(_bufferSize);
            _bytesConsumed = 0;
        }

        /// <summary>
        /// 得到下一个reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public bool TryRead(out Utf8JsonReader reader, bool autoRead)
        {
            reader = GetReader();
            // With autoRead false the reader is returned without advancing, positioned where the
            // last recorded read stopped.
            if(autoRead)
            {
                // Read returns false when the loaded bytes end before the next token is complete;
                // unless the final block is already loaded, the next chunk is added and the read
                // is retried with the saved state.
                while (!reader.Read())
                {
                    if (_isFinalBlock)
                    {
                        return false;
                    }
                    reader = MoveNext();
                }
                // State is recorded only after a successful read, so the next GetReader resumes
                // just after this token.
                RecordReaderState(ref reader);
            }

            return true;
        }

        /// <summary>
        /// Advances the caller's reader, loading chunks as needed, but records no state, so
        /// _bytesConsumed and the saved reader state stay where they were.
        /// </summary>
        public bool TryPreRead(ref Utf8JsonReader reader)
        {
            while (!reader.Read())
            {
                if (_isFinalBlock)
                {
                    return false;
                }
                reader = MoveNext();
            }
            return true;
        }
        public bool Skip()
        {
            var reader = GetReader();
            // TrySkip fails while the end of the current value is not loaded yet, so chunks are
            // added until it succeeds or the final block has been reached.
            while (!reader.TrySkip())
            {
                if (_isFinalBlock)
                {
                    return false;
                }
                reader = MoveNext();
            }
            RecordReaderState(ref reader);
            return true;
        }

        public void HoldSegment()
        {
            _linkedSegment.HoldSegment(_bytesConsumed);
        }

        public Utf8JsonReader GetReader()
        {
            Utf8JsonReader reader;
            // The first call loads the first chunk; later calls rebuild a reader from the stored
            // sequence, final-block flag and state.
            if (!_isInitReader)
            {
                reader = MoveNext();
                _isInitReader = true;
            }
            else
            {
                reader = new(_sequence, _isFinalBlock, _preReaderState);
            }

            return reader;
        }
        /// <summary>
        /// 根据JsonReader获取节点值
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public object GetValue(ref Utf8JsonReader reader)
        {
            object value = null;
            // Strings, numbers and booleans are converted; null and structural tokens give null.
            switch (reader.TokenType)
            {
                case JsonTokenType.String:
                    value = reader.GetString();
                    break;
                case JsonTokenType.Number:
                    // A number takes the first type that fits, in the order int, long, decimal,
                    // double: 42 gives int, 5000000000 gives long, 1.5 gives decimal, and 1e30,
                    // beyond decimal's range, gives double.
                    if (reader.TryGetInt32(out var intValue))
                    {
                        value = intValue;
                    }
                    else if (reader.TryGetInt64(out var longValue))
                    {
                        value = longValue;
                    }
                    else if (reader.TryGetDecimal(out var decimalValue))
                    {
                        value = decimalValue;
                    }
                    else if (reader.TryGetDouble(out var doubleValue))
                    {
                        value = doubleValue;
                    }
                    break;
                case JsonTokenType.True:
                case JsonTokenType.False:
                    value = reader.GetBoolean();
                    break;
                default:
                    break;
            }
            return value;
        }
        /// <summary>
        /// json raw
        /// </summary>
        /// <param name="reader"></param>
        public void ReadAsRaw(ref Utf8JsonReader reader)
        {
            // Expects the opening StartObject or StartArray to be read already, hence level 1;
            // each nested start adds one and each end removes one, and the loop stops when the
            // matching end brings level to 0 or no more tokens can be read.
            var level = 1;
            while (level > 0 && TryRead(out reader, true))
            {
                if (reader.TokenType == JsonTokenType.StartObject || reader.TokenType == JsonTokenType.StartArray)
                {
                    level++;
                }
                else if (reader.TokenType == JsonTokenType.EndObject || reader.TokenType == JsonTokenType.EndArray)
                {
                    level--;
                }
            }
        }

        public ReadOnlySequence<byte> GetHoldSegmentSequence()
        {
            return _linkedSegment.GetHoldSegmentSequence(_bytesConsumed);
        }

        public void CancelHoldSegments()
        {
             _linkedSegment.CancelHoldSegments(_bytesConsumed);
        }
        #region Private Methods

        private void RecordReaderState(ref Utf8JsonReader reader)
        {
            // These three updates belong together: the sequence is cut by exactly the bytes the
            // reader consumed, so a reader rebuilt from _sequence and _preReaderState starts right
            // after the last token.
            _preReaderState = reader.CurrentState;
            _bytesConsumed += reader.BytesConsumed;//bytecounter,统计已读取bytes
            _sequence = _sequence.Slice(reader.BytesConsumed);//更新Sequence
        }

        private Utf8JsonReader MoveNext()
        {
            LoadSegment();
            return new Utf8JsonReader(_sequence, _isFinalBlock, _preReaderState);//using new sequence to create utf8reader
        }

        private void LoadSegment()
        {
            // After the final block no more data is read and the current sequence is kept.
            if (_isFinalBlock)
            {
                return;
            }
            // The consumed position is passed to the chain before a segment for it is obtained and
            // filled from the stream.
            _linkedSegment.UpdateStartIndex(_bytesConsumed);
            var bytesRead = _linkedSegment.GetValidatedSegment(_bytesConsumed).Load(_stream);//create segment
            _readTotal += bytesRead;
            _isFinalBlock = _readTotal == _stream.Length;

            // A first segment whose start index equals the chunk size has no unread bytes left, so
            // the sequence covers only the last segment's memory; otherwise it spans from the
            // unread start of the first segment to the filled end of the last.
            if (_linkedSegment.FirstSegment.StartIndex == _bufferSize)
            {
                _sequence = new ReadOnlySequence<byte>(_linkedSegment.LastSegment.Memory);
            }
            else
            {
                _sequence = new ReadOnlySequence<byte>(
                    _linkedSegment.FirstSegment,
                    _linkedSegment.FirstSegment.StartIndex,
                    _linkedSegment.LastSegment,
                    _linkedSegment.LastSegment.BufferCount);
            }
        }
        #endregion
    }
}
