/*
 * Walks JSON from a stream with System.Text.Json's Utf8JsonReader behind INodeReader, with
 * SystJsonStreamReader supplying each reader. A root reader records the first token's depth.
 * ReadAsNode makes child readers that share the same SystJsonStreamReader and know only their
 * start depth, so a child's Read ends once a token at or above that depth appears. Parsing a
 * string returns the top-level container's child reader directly. _autoRead is passed to every
 * TryRead; it is cleared after a container start token and set again when the caller descends with
 * ReadAsNode or reads the node with ReadAsRaw.
 */
using RalmeLia.Data.Properties;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace RalmeLia.Data
{
    internal class SysJsonNodeReader : INodeReader
    {
        /// <summary>
        /// CurrentDepth of this reader's start token. Read stops at any token at this depth or
        /// shallower.
        /// </summary>
        private int _rootDepth;
        /// <summary>
        /// Set only for a child whose start depth is 0, that is, the top-level container, and only
        /// when that container is an array.
        /// </summary>
        private readonly bool _isArray;
        private bool _autoRead;
        /// <summary>
        /// Value of the last scalar or property value read. ValueReader returns it, and so does
        /// ReadAsRaw for scalars.
        /// </summary>
        private object? _value;

        /// <summary>
        /// Node types opened on this reader: the root starts empty and a child starts with its own
        /// type. End tokens pop entries, and once the stack is empty the reader ends.
        /// </summary>
        private readonly Stack<DataNodeType> _levels;
        private readonly SystJsonStreamReader _streamReader;


        public static INodeReader Parse(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
                throw new ArgumentException(Resource.DATAREADER_NOTNULL_EXCEPTION);
            // Returns the child reader over the top-level container rather than the root reader,
            // so callers can Read its members straight away.
            return Parse(new MemoryStream(Encoding.UTF8.GetBytes(raw))).ReadAsNode()!;
        }

        public static INodeReader Parse(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException();

            return new SysJsonNodeReader(stream);
        }

        private SysJsonNodeReader(Stream stream)
        {
            _autoRead = true;
            _streamReader = new SystJsonStreamReader(stream);
            _levels = new Stack<DataNodeType>();
            InitNode();
        }

        private SysJsonNodeReader(SystJsonStreamReader streamReader, string name, DataNodeType dataNodeType, int rootDepth)
        {
            _autoRead = true;
            _rootDepth = rootDepth;
            _streamReader = streamReader;
            _levels = new Stack<DataNodeType>();
            _levels.Push(dataNodeType);
            if (_rootDepth == 0)
                _isArray = dataNodeType == DataNodeType.Array;
            Name = name;
            NodeType = dataNodeType;
            CurrentNodeName = name;
        }

        public bool IsEnd { get; private set; }

        //ActionNode was always nullable
        public string? Name { get; }

        //Action node allow null 
        public string? CurrentNodeName { get; private set; }

        public DataNodeType NodeType { get; private set; }

        public DataNodeType CurrentNodeType { get; private set; }

        public IValueReader? ValueReader
        {
            get
            {
                CheckEnd();
#pragma warning disable CS8604 // Possible null reference argument.
                return new JValueReader(CurrentNodeName, _value);
#pragma warning restore CS8604 // Possible null reference argument.
            }
        }

        public bool Read()
        {
            CheckEnd();

            // For example, a child started at depth 0 over {"a":1} sees the property at depth 1
            // and ends on the closing brace at depth 0.
            if (!_streamReader.TryRead(out Utf8JsonReader jReader, _autoRead) || jReader.CurrentDepth <= _rootDepth)
            {
                IsEnd = true;
                return false;
            }

            bool condition = !IsEnd;

            switch (jReader.TokenType)
            {
                case JsonTokenType.StartObject:
                case JsonTokenType.StartArray:
                    // A nested container start only stops the automatic read. CurrentNodeType is
                    // left as it was.
                    _autoRead = false;
                    break;
                case JsonTokenType.EndObject:
                    // An end token nested below the start depth pops a level and makes Read return
                    // false.
                    _levels.Pop();
                    condition = false;
                    break;
                case JsonTokenType.EndArray:
                    _levels.Pop();
                    condition = false;
                    // The top-level array reader reads one token beyond the end and carries on
                    // only when that token is not another EndArray.
                    if (_isArray && _streamReader.TryRead(out jReader, _autoRead))
                    {
                        _autoRead = false;
                        condition = jReader.TokenType != JsonTokenType.EndArray;
                    }

                    break;
                case JsonTokenType.PropertyName:

                    // CurrentNodeType is set to Value even when the property's value opens an
                    // object or array. ReadAsNode sets the real type when the caller descends.
                    CurrentNodeType = DataNodeType.Value;
#pragma warning disable CS8601 // Possible null reference assignment.
                    CurrentNodeName = jReader.GetString();
#pragma warning restore CS8601 // Possible null reference assignment.
                    if (!_streamReader.TryRead(out jReader, _autoRead) || jReader.CurrentDepth <= _rootDepth)
                    {
                        IsEnd = true;
                        return false;
                    }

                    _value = _streamReader.GetValue(ref jReader);
                    //the value is object or array
                    if (jReader.TokenType == JsonTokenType.StartObject || jReader.TokenType == JsonTokenType.StartArray)
                        _autoRead = false;
                    break;
                case JsonTokenType.String:
                case JsonTokenType.Number:
                case JsonTokenType.True:
                case JsonTokenType.False:
                case JsonTokenType.Null:
                    _value = _streamReader.GetValue(ref jReader);
                    CurrentNodeType = DataNodeType.Value;
                    break;

            }

            // With no open level left, the reader marks itself ended and returns false, even
            // though a token was read.
            if (_levels.Count == 0)
            {
                IsEnd = true;
                condition = false;
            }

            return condition;
        }

        public INodeReader? ReadAsNode() => InternalReadAsNode();

        private INodeReader? InternalReadAsNode()
        {
            CheckEnd();
            // Returns null when no token is left. Descending turns _autoRead back on for this
            // reader.
            if (!_streamReader.TryRead(out Utf8JsonReader reader, _autoRead))
                return null;

            _autoRead = true;
            int depth = reader.CurrentDepth;

            if (reader.TokenType == JsonTokenType.StartObject || reader.TokenType == JsonTokenType.StartArray)
            {
                CurrentNodeType = (reader.TokenType == JsonTokenType.StartObject
                                        ? DataNodeType.Object
                                        : DataNodeType.Array);
                _levels.Push(CurrentNodeType);
                // The child is rooted at the start token's depth and shares the stream reader, so
                // its reads advance this reader too.
                return new SysJsonNodeReader(_streamReader, CurrentNodeName!, CurrentNodeType, depth);
            }

            throw new JsonException($"Unexpected token '{reader.TokenType}'.");

        }

        public IValueReader? ReadAsRaw()
        {
            CheckEnd();
            string? value;
            string? name = CurrentNodeName;
            //the read method will get the cursor next segment, so store it first
            _streamReader.HoldSegment();

            if (!_streamReader.TryRead(out Utf8JsonReader reader, false))
                return null;

            var currentType = reader.TokenType;
            // For a container, the stream reader moves over it and the bytes held since
            // HoldSegment are decoded as UTF-8, giving the container's JSON text. A scalar instead
            // returns the text of _value set by the preceding Read.
            if (currentType == JsonTokenType.StartArray || currentType == JsonTokenType.StartObject)
            {
                _streamReader.ReadAsRaw(ref reader);
                value = Encoding.UTF8.GetString(_streamReader.GetHoldSegmentSequence().ToArray());
            }
            else
                value = _value?.ToString();

            // Releases the held segments, then reads on with _autoRead forced on, restoring the
            // previous setting afterwards.
            _streamReader.CancelHoldSegments();
            bool autoRead = _autoRead;
            _autoRead = true;
            Read();
            _autoRead = autoRead;

            return new JValueReader(name, value);
        }

        public void SkipCurrentNode()
        {
            CheckEnd();
            // When Skip fails, no input is left, so the reader ends.
            if (!_streamReader.Skip())
                IsEnd = true;
        }

        private void InitNode()
        {
            var reader = _streamReader.GetReader();
            // An unreadable first token, or a None token, ends the reader at once. Any other token
            // that is not an object or array start throws, naming its first byte as a character.
            if (!_streamReader.TryPreRead(ref reader))
            {
                IsEnd = true;
                return;
            }

            var tokenType = reader.TokenType;
            if (tokenType == JsonTokenType.None)
            {
                IsEnd = true;
                return;
            }

            if (tokenType == JsonTokenType.StartObject)
            {
                NodeType = DataNodeType.Object;
            }
            else if (tokenType == JsonTokenType.StartArray)
            {
                NodeType = DataNodeType.Array;
            }
            else
            {
                throw new JsonException($"Unexpected token '{(char)reader.GetByte()}'.");
            }

            _rootDepth = reader.CurrentDepth;
            IsEnd = false;
        }


        private void CheckEnd()
        {
            if (IsEnd)
                throw new JsonException("The node has been read to the end.");
        }
    }
}
