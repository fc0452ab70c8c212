/*
 * Walks a JSON document with the Utf8Json reader as a series of nodes: Read steps to the next
 * property or element and caches its name, value and token, and ReadAsNode enters a child object
 * or array. NodeType and Name describe the container being walked, CurrentNodeType and
 * CurrentNodeName the node just read, and _levels holds 0 for each object and 1 for each array
 * entered, so leaving a container restores the parent's NodeType. Scalar values are consumed
 * inside Read together with the following comma, which leaves the reader on the next token. IsEnd
 * is set when the input or the root container ends, after which most members throw.
 */
using RalmeLia.Data.Properties;

namespace RalmeLia.Data
{
    internal class UTF8JNodeReader : INodeReader
    {
        #region Private Members
        /// <summary>
        /// Value of the last scalar read, or null for a JSON null or a container.
        /// </summary>
        private object _value;
        private Utf8Json.JsonReader _reader;        
        /// <summary>
        /// Token kind of that value, handed to UTF8ValueReader with it.
        /// </summary>
        private Utf8Json.JsonToken _jsonToken;
        /// <summary>
        /// 0 for each entered object and 1 for each entered array; the root container is not
        /// pushed, so an empty stack means the root is being walked.
        /// </summary>
        private readonly Stack<byte> _levels;
        #endregion

        #region Contructor
        private UTF8JNodeReader(string raw)
        {
            _levels = new Stack<byte>();
            // The string is encoded to UTF-8 because the Utf8Json reader works on bytes; InitNode
            // then checks the root token.
            _reader = new Utf8Json.JsonReader(System.Text.Encoding.UTF8.GetBytes(raw));
            InitNode();
        }
        #endregion


        #region JsonNodeReader Members        

        /// <summary>
        /// 是否读取结束
        /// </summary>
        public bool IsEnd { get; private set;}

        /// <summary>
        /// 当前节点名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 当前节点名称
        /// </summary>
        public string CurrentNodeName { get; private set;}

        /// <summary>
        /// 当前节点数据类型
        /// </summary>
        public DataNodeType NodeType { get; private set; }

        /// <summary>
        /// 当前节点数据类型
        /// </summary>
        public DataNodeType CurrentNodeType { get; private set; }

        /// <summary>
        /// 获取当前节点对应的值读取器，只允许在节点类型为Value的情况下调用
        /// </summary>
        /// <returns></returns>
        public IValueReader ValueReader
        {
            get
            {
                CheckEnd();
                // Only a scalar node has a value reader; objects and arrays must be entered with
                // ReadAsNode or copied with ReadAsRaw.
                if (CurrentNodeType != DataNodeType.Value)
                {
                    throw new Utf8Json.JsonParsingException($"Unexpected token '{this.Name}'.");
                }

                return new UTF8ValueReader(CurrentNodeName, _value, _jsonToken);
            }
        }
        #endregion

        #region Static supported Methods

        /// <summary>
        /// 使用静态方法, 工厂类有利于判断checking
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        public static INodeReader Parse(string raw)
        {
            // Blank input is rejected before the constructor runs.
            if (string.IsNullOrWhiteSpace(raw))
                throw new ArgumentException(Resource.DATAREADER_NOTNULL_EXCEPTION);
            return new UTF8JNodeReader(raw);
        }
        #endregion

        #region Private Methods        

        private void CheckEnd()
        {
            if (IsEnd)
            {
                throw new Utf8Json.JsonParsingException("The node has been read to the end.");
            }
        }

        /// <summary>
        /// read node to next of start or end of object or array, and is object or array
        /// </summary>
        /// <remarks>judge only is object or array,but not to distringuish obj/array start and end</remarks>
        /// <returns></returns>
        public bool Read()
        {
            CheckEnd();

            // Three outcomes follow: end of input, the end of the container being walked, or a new
            // child node.
            var token = _reader.GetCurrentJsonToken();
            if (token == Utf8Json.JsonToken.None)
            {
                IsEnd = true;
                return false;
            }
            else if ((token == Utf8Json.JsonToken.EndObject && NodeType == DataNodeType.Object) || (token == Utf8Json.JsonToken.EndArray && NodeType == DataNodeType.Array))
            {
                //只是为了预读取到下一个节点或判断是否到输入流末端                
                _reader.ReadNext();//jumping to next token先移动
                //再判断
                _reader.ReadIsValueSeparator();//如果是，则读取，因为如果是array的Value这里不读

                // With nothing pushed, the container that just closed was the root, so reading
                // ends.
                if (_levels.Count == 0)
                {
                    IsEnd = true;
                    return false;
                }

                // Pops the closed container; returning false tells the caller this container is
                // finished even when IsEnd stays false.
                _levels.Pop();
                if (_levels.Count == 0)
                {
                    token = _reader.GetCurrentJsonToken();
                    if (token == Utf8Json.JsonToken.BeginObject || token == Utf8Json.JsonToken.EndArray)
                    {
                        NodeType = DataNodeType.Array;
                        return false;
                    }
                    IsEnd = true;
                    return false;
                }
                // Back in a nested parent, whose kind is read from the stack top, 0 meaning object
                // and 1 meaning array.
                NodeType = _levels.Peek() == 0 ? DataNodeType.Object : DataNodeType.Array;
                return false;
            }
            // In an object the property name is read, then GetValue consumes a scalar value;
            // re-reading the token afterwards means a scalar yields a Value node while an object
            // or array start is still under the reader.
            if (NodeType == DataNodeType.Object)
            {
                CurrentNodeName = _reader.ReadPropertyName();
                _jsonToken = _reader.GetCurrentJsonToken();
                _value = GetValue();
                token = _reader.GetCurrentJsonToken();
            }
            else if (NodeType == DataNodeType.Array && (token == Utf8Json.JsonToken.String || token == Utf8Json.JsonToken.Number || token == Utf8Json.JsonToken.True ||
                token == Utf8Json.JsonToken.False || token == Utf8Json.JsonToken.Null))
            {
                // Array elements have no name; scalar elements are read here, while an object or
                // array element is left for ReadAsNode.
                _jsonToken = _reader.GetCurrentJsonToken();
                _value = GetValue();
            }

            switch (token)
            {
                case Utf8Json.JsonToken.BeginObject:
                    CurrentNodeType = DataNodeType.Object;
                    break;
                case Utf8Json.JsonToken.BeginArray:
                    CurrentNodeType = DataNodeType.Array;
                    break;
                default:
                    CurrentNodeType = DataNodeType.Value;
                    break;
            }

            return true;
        }

        /// <summary>
        /// 读取下一个节点对应的对象
        /// </summary>
        /// <returns></returns>
        public INodeReader ReadAsNode()
        {
            CheckEnd();

            var token = _reader.GetCurrentJsonToken();
            // Read must have stopped on an object or array start of the matching kind; any other
            // state throws.
            if (CurrentNodeType == DataNodeType.Object && token == Utf8Json.JsonToken.BeginObject)
            {
                // The child is pushed before its start token is consumed, and Name and NodeType
                // switch to it, so the next Read walks inside the child.
                _levels.Push(0);
                _reader.ReadIsBeginObject();
                Name = CurrentNodeName;
                NodeType = CurrentNodeType;
                return this;
            }
            else if (CurrentNodeType == DataNodeType.Array && token == Utf8Json.JsonToken.BeginArray)
            {
                _levels.Push(1);
                _reader.ReadIsBeginArray();
                Name = CurrentNodeName;
                NodeType = CurrentNodeType;
                return this;
            }
            throw new Utf8Json.JsonParsingException($"Unexpected token '{_value}'.");
        }

        public IValueReader ReadAsRaw()
        {
            CheckEnd();

            var name = CurrentNodeName;
            var token = _reader.GetCurrentJsonToken();
            // A container is copied out whole as UTF-8 text and returned as a string value; a
            // scalar was already read by Read, so its cached value is returned instead.
            if(token == Utf8Json.JsonToken.BeginObject || token == Utf8Json.JsonToken.BeginArray)
            {
                var rawData = _reader.ReadNextBlockSegment();
                var rawStr = System.Text.Encoding.UTF8.GetString(rawData);
                _reader.ReadIsValueSeparator();
                // Read is called so the next sibling is already cached when this returns.
                Read();
                if (_reader.GetCurrentJsonToken() == Utf8Json.JsonToken.EndArray || _reader.GetCurrentJsonToken() == Utf8Json.JsonToken.EndObject)
                {
                    IsEnd = true;
                }
                return new UTF8ValueReader(name, rawStr, Utf8Json.JsonToken.String);
            }
            else
            {
                // Name, value and token are copied before Read overwrites them.
                var value = _value;
                var type = _jsonToken;
                Read();
                return new UTF8ValueReader(name, value, type);
            }
        }

        public void SkipCurrentNode()
        {
            CheckEnd();
            // Skips the whole value under the reader without updating the cached node.
            _reader.ReadNextBlock();
        }
        /// <summary>
        /// 初始化节点
        /// </summary>
        /// <returns></returns>
        private void InitNode()
        {
            // Empty input sets IsEnd; a root other than an object or array throws, showing the
            // first byte of the input as a character.
            var token = _reader.GetCurrentJsonToken();
            if(token == Utf8Json.JsonToken.None)
            {
                IsEnd = true;
                return;
            }
            if (token == Utf8Json.JsonToken.BeginObject)
            {
                this.NodeType = DataNodeType.Object;
            }
            else if (token == Utf8Json.JsonToken.BeginArray)
            {
                this.NodeType = DataNodeType.Array;
            }
            else
            {
                throw new Utf8Json.JsonParsingException($"Unexpected token '{(char)_reader.GetBufferUnsafe()[0]}'.");
            }
            IsEnd = false;           
            // Steps past the opening bracket so the first Read sees the first property or element.
            _reader.ReadNext();
        }

        /// <summary>
        /// 获取节点对象的值
        /// </summary>
        /// <returns></returns>
        private object GetValue()
        {
            object value = null;
            switch (_reader.GetCurrentJsonToken())
            {
                case Utf8Json.JsonToken.String:
                    value = _reader.ReadString();
                    _reader.ReadIsValueSeparator();
                    break;
                case Utf8Json.JsonToken.Number:
                    // A number is read twice: once as a double, then rewound to its start and read
                    // as a raw segment. If the two reads end at different offsets, the reader is
                    // moved to where the double read ended and the double is kept; otherwise the
                    // number's text is stored as a string, e.g. 12.50 is kept as "12.50" with its
                    // exact digits.
                    int offsetStart = _reader.GetCurrentOffsetUnsafe();
                    double toDouble = _reader.ReadDouble();
                    int offsetEnd = _reader.GetCurrentOffsetUnsafe();
                    _reader.AdvanceOffset(offsetStart - offsetEnd);
                    ArraySegment<byte> segment = _reader.ReadNumberSegment();
                    int segmentEndOffset = _reader.GetCurrentOffsetUnsafe();
                    int offsetDifference = offsetEnd - segmentEndOffset;
                    if (offsetDifference != 0)
                    {
                        _reader.AdvanceOffset(offsetDifference);
                        value = toDouble;
                    }
                    else
                    {
                        var byteCount = segment.Count;
                        byte[] array = new byte[byteCount];
                        // The segment points into the reader's buffer, so its bytes are copied out
                        // before decoding.
                        Array.Copy(segment.Array, segment.Offset, array, 0, byteCount);
                        value = System.Text.Encoding.UTF8.GetString(array);
                    }
                    _reader.ReadIsValueSeparator();
                    break;
                case Utf8Json.JsonToken.True:
                case Utf8Json.JsonToken.False:
                    value = _reader.ReadBoolean();
                    _reader.ReadIsValueSeparator();
                    break;
                case Utf8Json.JsonToken.Null:
                    // The null literal is consumed and the value stays null.
                    _reader.ReadIsNull();
                    _reader.ReadIsValueSeparator();
                    break;
                default:
                    break;
            }
            return value;
        }
        #endregion
    }

}
