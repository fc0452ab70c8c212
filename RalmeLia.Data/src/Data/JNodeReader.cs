/*
 * Walks a JSON document one node at a time, using Newtonsoft.Json's JsonReader behind INodeReader.
 * Parse builds a root reader, which reads the first token and requires an object or array. Read
 * then steps through that container's members, and ReadAsNode hands back a child reader over a
 * nested object or array. Every reader made from one document shares the same JsonReader, so
 * reading through a child also moves the parent forward, and the parent should continue only after
 * the child reports IsEnd. ReadAsRaw returns a member's JSON text instead of walking it.
 */
using Newtonsoft.Json;
using RalmeLia.Data.Properties;
using System;
using System.IO;
using System.Linq;
using System.Text;

#nullable enable
namespace RalmeLia.Data
{
    internal class JNodeReader : INodeReader
    {
        #region Constructors
        private readonly JsonReader? _reader;
        /// <summary>
        /// The float handling the JsonReader had when the root reader was built;
        /// ParseFloatByDefault restores it.
        /// </summary>
        private readonly FloatParseHandling _floatParseHandling;

        /// <summary>
        /// 用json字符串构造新的节点阅读器。
        /// </summary>
        /// <param name="raw">json字符串</param>
        public static INodeReader Parse(string raw) => new JNodeReader(raw);

        /// <summary>
        /// 用json流构造新的节点阅读器。
        /// </summary>
        /// <param name="raw">json流</param>
        public static INodeReader Parse(Stream raw) => new JNodeReader(raw);

        /// <summary>
        /// 用json字符串构造新的节点阅读器。
        /// <param name="raw">json字符串</param>
        /// </summary>
        private JNodeReader(string raw)
        {
            // Empty or whitespace-only text is rejected before any reader is created.
            if (string.IsNullOrWhiteSpace(raw))
                throw new JsonReaderException(Resource.DATAREADER_NOTNULL_EXCEPTION);

            _reader = new JsonTextReader(new StringReader(raw));
            _floatParseHandling = _reader.FloatParseHandling;
            InitNode();
        }

        private JNodeReader(Stream raw)
        {
            // Reading Length needs a stream that supports seeking. A zero-length stream is
            // rejected just like an empty string.
            if (raw == null || raw.Length <= 0)
                throw new JsonReaderException(Resource.DATAREADER_NOTNULL_EXCEPTION);

            _reader = new JsonTextReader(new StreamReader(raw));
            _floatParseHandling = _reader.FloatParseHandling;
            InitNode();
        }

        /// <summary>
        /// 创建新的节点阅读器。
        /// </summary>
        /// <param name="reader">当前阅读器</param>
        /// <param name="name">节点名称</param>
        /// <param name="type">节点类型</param>
        /// <param name="isChildNode">是否为子节点</param>
        private JNodeReader(JsonReader reader, string name, DataNodeType type, bool isChildNode)
        {
            _reader = reader;
            Name = name;
            // The child takes the shared reader's depth at the container's start token. It starts
            // with IsEnd false and no Read performed yet.
            Depth = reader.Depth;
            NodeType = type;
            CurrentNodeName = name;
            IsChildNode = isChildNode;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// 是否为子节点
        /// </summary>
        private bool IsChildNode { get; }

        /// <summary>
        /// 当前节点的层级深度
        /// </summary>
        public int Depth { get; private set; }

        /// <summary>
        /// 判断是否读取到最后
        /// </summary>
        public bool IsEnd { get; private set; }

        /// <summary>
        /// 当前节点是否为空
        /// </summary>
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// 当前ActionNode节点的名称,如果父节点为空该值为null
        /// </summary>
        public string? Name { get; private set; }

        /// <summary>
        /// 当前ReadAction节点的名称
        /// </summary>
        public string? CurrentNodeName { get; private set; }

        /// <summary>
        /// 当前节点的类型
        /// </summary>
        public DataNodeType NodeType { get; private set; }

        /// <summary>
        /// 当前ReadAction节点的类型
        /// </summary>
        public DataNodeType CurrentNodeType { get; private set; }

        /// <summary>
        /// 当前节点值
        /// </summary>
#pragma warning disable CS8603 // Possible null reference return.
        public IValueReader? ValueReader
        {
            get
            {
                // Only valid after Read has landed on a scalar. It reads the shared reader's
                // current token value and does not advance.
                CheckEnd();
                if (CurrentNodeType != DataNodeType.Value)
                    throw new JsonReaderException("Unexpected token '" + Name + "'.");
                return new JValueReader(CurrentNodeName, _reader!.Value);
            }
        }

        /// <summary>
        /// 从当前位置读取JSON的节点到最后一个节点返回一个节点对象
        /// </summary>
        /// <returns></returns>
        /// <exception cref="JsonReaderException"></exception>
        public INodeReader? ReadAsNode()
        {
            CheckEnd();
            // The shared reader must still be on the start token, that is, just after Read
            // reported an Object or Array and before anything else advanced it. The child then
            // reads the container's members with its own Read.
            if (CurrentNodeType == DataNodeType.Object && _reader!.TokenType == JsonToken.StartObject
                || CurrentNodeType == DataNodeType.Array && _reader!.TokenType == JsonToken.StartArray)
                return new JNodeReader(_reader!, CurrentNodeName!, CurrentNodeType, true);

            throw new JsonReaderException($"Unexpected token '{_reader!.Value}'.");
        }

        /// <summary>
        /// 从当前位置读取JSON节点然后把文本作为节点值返回。假定文本是给出的类型，而且文本成功转换成给出的值。
        /// 如果当前节点是开始节点，方法之后会停在结束节点上。
        /// </summary>
        /// <returns></returns>
        public IValueReader? ReadAsRaw()
        {
            CheckEnd();

            var rawName = CurrentNodeName;
            var raw = new StringBuilder();
            // When positioned on a property name, the name becomes the result's name and the
            // reader moves onto the value.
            if (_reader!.TokenType == JsonToken.PropertyName)
            {
                rawName = _reader.Value?.ToString();
                _reader.Read();
            }

            if (_reader.TokenType == JsonToken.StartArray || _reader.TokenType == JsonToken.StartObject)
            {
                // Copies the container token by token until the reader returns to the start
                // token's depth. For {"a":[1,2]} at the array's start (depth 1), the numbers sit
                // at depth 2, and the loop stops on the EndArray at depth 1, which the following
                // WriteToken copies.
                var depth = _reader.Depth;
                var writer = new JsonTextWriter(new StringWriter(raw));
                WriteToken(writer);

                while (_reader.Read() && depth < _reader.Depth)
                    WriteToken(writer);

                WriteToken(writer);
                // Moves past the container so that the next call sees the following member.
                Read();

                return new JValueReader(rawName, raw.ToString());
            }
            // For a scalar, the text of its value is returned and the reader advances past it.
            var value = _reader.Value;
            Read();

            return new JValueReader(rawName, value?.ToString());
#pragma warning restore CS8603 // Possible null reference return.
        }

        /// <summary>
        /// 读取下一个
        /// </summary>
        /// <returns>true:已读取，false：已读到尾部</returns>
        public bool Read()
        {
            CheckEnd();
            var result = _reader!.Read();
            // Stops at the end of input, or at the end token that matches this reader's own node
            // type.
            if (!result || (_reader.TokenType == JsonToken.EndObject && NodeType == DataNodeType.Object)
                || (_reader.TokenType == JsonToken.EndArray && NodeType == DataNodeType.Array))
            {
                // A root array reader that reaches its EndArray reads one more token. It ends only
                // if input is exhausted or that token is another EndArray; otherwise it carries on
                // with that token.
                if (result && !IsChildNode && NodeType == DataNodeType.Array
                    && _reader.TokenType == JsonToken.EndArray)
                {
                    if (!_reader.Read() || _reader.TokenType == JsonToken.EndArray)
                    {
                        IsEnd = true;
                        return false;
                    }
                }
                else
                {
                    IsEnd = true;
                    return false;
                }
            }

            // In an object, the current token is the property name: it becomes CurrentNodeName and
            // the reader steps onto the value. Array elements keep the node's own name.
            if (NodeType == DataNodeType.Object)
            {
                CurrentNodeName = _reader.Value?.ToString();
                if (!_reader.Read())
                {
                    IsEnd = true;
                    return false;
                }
            }

            // Only the value's token decides the type, and anything other than a start token
            // counts as a Value.
            switch (_reader.TokenType)
            {
                case JsonToken.StartObject:
                    CurrentNodeType = DataNodeType.Object;
                    break;
                case JsonToken.StartArray:
                    CurrentNodeType = DataNodeType.Array;
                    break;
                default:
                    CurrentNodeType = DataNodeType.Value;
                    break;
            }

            return true;
        }

        /// <summary>
        ///跳过读取
        /// </summary>
        public void SkipCurrentNode()
        {
            CheckEnd();
            // Skip passes over the children of the container or property the reader is on. IsEnd
            // is not updated here.
            _reader!.Skip();
        }

        private void InitNode()
        {
            // An empty document leaves the reader ended at once. Any first token other than an
            // object or array start throws.
            if (!_reader!.Read())
            {
                IsEnd = true;
                return;
            }

            if (_reader.TokenType == JsonToken.StartObject)
            {
                NodeType = DataNodeType.Object;
            }
            else if (_reader.TokenType == JsonToken.StartArray)
            {
                NodeType = DataNodeType.Array;
            }
            else
            {
                throw new JsonReaderException($"Unexpected token '{_reader.Value}'.");
            }

            IsEnd = false;
        }

        private void CheckEnd()
        {
            if (IsEnd)
                throw new JsonReaderException("The node has been read to the end.");
        }

        private void WriteToken(JsonWriter writer)
        {
            // The text of the token's value is used for names, comments and raw tokens. Scalar
            // values are written from the original object so their type is kept, and token kinds
            // not listed are dropped.
            var raw = _reader!.Value?.ToString();
            switch (_reader.TokenType)
            {
                case JsonToken.StartObject:
                    writer.WriteStartObject();
                    break;
                case JsonToken.EndObject:
                    writer.WriteEndObject();
                    break;
                case JsonToken.StartArray:
                    writer.WriteStartArray();
                    break;
                case JsonToken.EndArray:
                    writer.WriteEndArray();
                    break;
                case JsonToken.PropertyName:
                    writer.WritePropertyName(raw!);
                    break;
                case JsonToken.Comment:
                    writer.WriteComment(raw);
                    break;
                case JsonToken.Raw:
                    writer.WriteRaw(raw);
                    break;
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Null:
                case JsonToken.Date:
                case JsonToken.Bytes:
                    writer.WriteValue(_reader.Value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 手动指定将double类型使用decimal类型解析
        /// </summary>
        internal void ParseFloatByDecimal()
        {
            // This changes the shared reader, so it applies to every reader over the same document
            // until ParseFloatByDefault is called.
            _reader!.FloatParseHandling = FloatParseHandling.Decimal;
        }

        /// <summary>
        /// 手动指定不将double类型使用decimal类型解析
        /// </summary>
        internal void ParseFloatByDefault()
        {
            _reader!.FloatParseHandling = _floatParseHandling;
        }

        #endregion
    }
}
