/*
 * Builds JSON text token by token with the Utf8Json writer for the INodeWriter interface.
 * WriteAsObject, WriteAsArray and WriteAsValue each call WritePropertyName first, which uses the
 * top Level on _levels to put a comma before every child but the first and to write the property
 * name only inside an object; the following start token or value call then writes the token
 * itself. The end calls close the token and pop the Level, and ToString returns the text written
 * so far.
 */
using RalmeLia.Data.Properties;

namespace RalmeLia.Data
{
    internal class UTF8JNodeWriter : INodeWriter
    {
        #region Private Memebers

        private Utf8Json.JsonWriter _writer;
        /// <summary>
        /// One Level per open container, recording whether it is an array and whether it already
        /// has a child.
        /// </summary>
        private readonly Stack<Level> _levels;
        #endregion

        #region Contructor
        public UTF8JNodeWriter()
        {
            _writer = new Utf8Json.JsonWriter();
            _levels = new Stack<Level>();
        }

        #endregion

        #region JsonNodeWriter Members

        public INodeWriter WriteAsArray(string name)
        {
            WritePropertyName(name);
            _writer.WriteBeginArray();
            _levels.Push(new Level(true));
            return this;
        }

        public INodeWriter WriteAsObject(string name)
        {
            WritePropertyName(name);
            _writer.WriteBeginObject();
            _levels.Push(new Level(false));
            return this;
        }

        /// 开始写节点值
        public INodeWriter WriteAsValue(string name)
        {
            // Only the comma and name are written here; the value must follow through WriteValue,
            // WriteNull or WriteRawValue.
            WritePropertyName(name);
            return this;
        }

        public void WriteEndArray()
        {
            _writer.WriteEndArray();
            _levels.Pop();
        }

        public void WriteEndObject()
        {
            _writer.WriteEndObject();
            _levels.Pop();
        }

        public void WriteNull()
        {
            _writer.WriteNull();
        }

        public void WriteRawValue(string raw)
        {
            // The raw text is encoded to UTF-8 and inserted as it is, not quoted as a string.
            var bytes = System.Text.Encoding.UTF8.GetBytes(raw);
            _writer.WriteRaw(bytes);
        }

        /// 写节点值
        /// <param name="value"></param>
        public void WriteValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                _writer.WriteNull();
                return;
            }
            switch (value)
            {
                case bool boolValue:
                    _writer.WriteBoolean(boolValue);
                    break;

                case byte byteValue:
                    _writer.WriteByte(byteValue);
                    break;

                case char charValue:
                    // A char goes through WriteByte, so it is written as the number of its code,
                    // e.g. 'A' is written as 65.
                    _writer.WriteByte((byte)charValue);
                    break;

                case decimal decimalValue:
                    _writer.WriteDouble((double)decimalValue);
                    break;

                case double doubleValue:
                    _writer.WriteDouble(doubleValue);
                    break;

                case short shortValue:
                    _writer.WriteInt16(shortValue);
                    break;

                case int intValue:
                    _writer.WriteInt32(intValue);
                    break;

                case long longValue:
                    _writer.WriteInt64(longValue);
                    break;

                case sbyte sbyteValue:
                    _writer.WriteSByte(sbyteValue);
                    break;

                case float floatValue:
                    _writer.WriteSingle(floatValue);
                    break;

                case ushort ushortValue:
                    _writer.WriteUInt16(ushortValue);
                    break;

                case uint uintValue:
                    _writer.WriteUInt32(uintValue);
                    break;

                case ulong ulongValue:
                    _writer.WriteUInt64(ulongValue);
                    break;

                case Enum enumValue:
                    if (Enum.GetUnderlyingType(enumValue.GetType()) == typeof(ulong))
                        _writer.WriteUInt64(Convert.ToUInt64(enumValue));
                    else
                        _writer.WriteInt64(Convert.ToInt64(enumValue));
                    break;

                case DateTime dateValue:
                    // DateTime is written as text with a fixed pattern to whole seconds, with no
                    // fraction and no time zone.
                    _writer.WriteString(dateValue.ToString("yyyy-MM-ddTHH:mm:ss"));
                    break;

                case string strValue:
                    _writer.WriteString(strValue);
                    break;

                default:
                    // Any other type goes through ValueConvert.ToString and is written as a
                    // string.
                    var convertedText = ValueConvert.ToString(value);
                    _writer.WriteString(convertedText);
                    break;
            }
            return;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// 写属性名称
        /// </summary>
        /// <param name="name"></param>
        private void WritePropertyName(string name)
        {
            // Nothing is written until a container has been opened, so a root object or array gets
            // no name or comma.
            if (_writer.CurrentOffset > 0 && _levels.Count > 0)
            {
                var level = _levels.Peek();
                //写一个节点已添加ValueSeparator','和属性名判断，如果是Array那后续的只有属性值了，且第1个节点前无','
                if (level.HasChild)
                {
                    _writer.WriteValueSeparator();
                }
                else
                {
                    // Level is a class, so setting HasChild on the peeked entry changes the entry
                    // on the stack.
                    level.HasChild = true;
                }

                if (!level.IsArray)
                {
                    _writer.WritePropertyName(name);
                }
            }
        }

        #endregion

        #region Other Methods

        public override string ToString()
        {
            return _writer.ToString();
        }

        /// <summary>
        /// Per-container flags; a true constructor argument marks an array.
        /// </summary>
        private class Level
        {
            public Level(bool level = false)
            {
                IsArray = level;
            }

            public bool IsArray { get; set; }

            public bool HasChild { get; set; }
        }

        #endregion
    }
}
