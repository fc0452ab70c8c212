/*
 * Writes JSON through System.Text.Json's Utf8JsonWriter behind INodeWriter, into either a caller's
 * stream or an internal MemoryStream. Callers open containers with WriteAsObject or WriteAsArray,
 * name a value with WriteAsValue and then supply it with WriteValue, WriteNull or WriteRawValue,
 * and close containers with WriteEndObject or WriteEndArray. The _levels stack mirrors the open
 * containers, so each value writer can choose the named form (inside an object) or the bare form
 * (inside an array). The pending name waits in _propertyName between the naming call and the value
 * call. ToString flushes the writer and reads the whole stream back from its start.
 */
using RalmeLia.Data.Properties;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RalmeLia.Data
{
    internal class SystJsonNodeWriter : INodeWriter, IDisposable
    {
        /// <summary>
        /// Kind of each open container as tracked on _levels.
        /// </summary>
        private enum JsonNodeType
        {
            None,
            Object,
            Array,
            Property
        }

        #region Private Members

        /// <summary>
        /// Name given by the last WriteAsObject, WriteAsArray or WriteAsValue; the value writers
        /// pair it with the value whenever the innermost container is not an array, and both
        /// end-container methods reset it to null.
        /// </summary>
        private string _propertyName;
        private readonly Utf8JsonWriter _writer;
        /// <summary>
        /// One entry per open container, pushed by WriteAsObject or WriteAsArray and popped by the
        /// matching end call; its top decides whether a value is written with or without a name.
        /// </summary>
        private readonly IndexStack<JsonNodeType> _levels;

        private readonly Stream _stream = null;
        /// <summary>
        /// True only when the parameterless constructor created the MemoryStream; Dispose closes
        /// the stream only in that case, so a caller's stream stays open.
        /// </summary>
        private readonly bool _innerStream;
        #endregion

        #region Construcor
        public SystJsonNodeWriter() : this(new MemoryStream())
        {
            // The chained constructor runs first and builds the writer over the new MemoryStream;
            // the flag is set afterwards to mark the stream as owned by this instance.
            _innerStream = true;
        }

        public SystJsonNodeWriter(Stream stream)
        {
            _stream = stream;
            // Indented is false, so ToString returns the document on a single line.
            var options = new JsonWriterOptions
            {
                Indented = false,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping //允许字符串中非Ascii的字符比如中文不用编码
            };

            _writer = new Utf8JsonWriter(_stream, options);
            _levels = new IndexStack<JsonNodeType>();
        }

        #endregion

        #region JsonNodeWriter Members

        /// <summary>
        /// Write node start array
        /// </summary>
        /// <param name="name">If name is null or empty string, that is the parent node is array</param>
        /// <returns>NodeWriter</returns>
        public INodeWriter WriteAsArray(string name)
        {
            _propertyName = name;
            // A blank name is expected for a root container or an array element; WritePropertyName
            // also drops the name unless the enclosing container is an object.
            if (!string.IsNullOrWhiteSpace(name))
            {
                WritePropertyName(name);
            }
            _writer.WriteStartArray();
            // Pushed after the start token, so every following write treats this array as the
            // innermost container.
            _levels.Push(JsonNodeType.Array);
            return this;
        }

        /// <summary>
        /// Write node start object
        /// </summary>
        /// <param name="name">If name is null or empty string, that is the parent node is array</param>
        /// <returns>NodeWriter</returns>
        public INodeWriter WriteAsObject(string name)
        {
            _propertyName = name;
            if (!string.IsNullOrWhiteSpace(name))
            {
                WritePropertyName(name);
            }
            _writer.WriteStartObject();
            _levels.Push(JsonNodeType.Object);
            return this;
        }

        /// <summary>
        /// Write node value
        /// </summary>
        /// <remarks>The node value must write literal along with node name</remarks>
        /// <param name="name">The node name</param>
        /// <returns></returns>
        public INodeWriter WriteAsValue(string name)
        {
            _propertyName = name;
            // Inside an array values are bare and a blank name is allowed; inside an object a name
            // is required. The check reads the top of _levels, so a container must already be
            // open.
            if (_levels.Peek() != JsonNodeType.Array && string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            // Nothing is written yet; the name takes effect only in the next value call.
            return this;
        }

        /// <summary>
        /// End array
        /// </summary>
        public void WriteEndArray()
        {
            _writer.WriteEndArray();
            _levels.Pop();
            // Clearing the name after the pop keeps a name used inside the closed container from
            // being paired with the next value in the parent, so that value must be named again.
            _propertyName = null;
        }

        /// <summary>
        /// End object
        /// </summary>
        public void WriteEndObject()
        {
            _writer.WriteEndObject();
            _levels.Pop();
            _propertyName = null;
        }

        /// <summary>
        /// Write node null value
        /// </summary>
        public void WriteNull()
        {
            // In an object the pending name and null are written together; in an array only null
            // is written.
            if (IsWritePropertyValue())
            {
                _writer.WriteNull(_propertyName);
            }
            else
            {
                _writer.WriteNullValue();
            }
        }

        /// <summary>
        /// Write raw string value
        /// </summary>
        /// <param name="raw">The raw value</param>
        public void WriteRawValue(string raw)
        {
            // A null raw string becomes JSON null, not an empty string.
            if (raw == null)
            {
                WriteNull();
            }
            else
            {
                JsonDocument document = null;
                // A parse failure leaves document null and is not rethrown, which selects the
                // string fallback below.
                try
                {
                    document = JsonDocument.Parse(raw);
                }
                catch
                {
                }
                if (document != null)
                {
                    // Valid JSON is handed to SysJsonWriterHelper together with this writer and
                    // the pending name, so it is emitted as JSON structure instead of as a quoted
                    // string; for example raw text abc is not valid JSON and is written as the
                    // string "abc".
                    SysJsonWriterHelper.WriteJsonElement(this, _propertyName, document.RootElement);
                }
                else
                {
                    WriteString(raw);
                }
            }
        }

        /// <summary>
        /// Write node value
        /// </summary>
        /// <param name="value"></param>
        public void WriteValue(object value)
        {
            // Both null and DBNull.Value become JSON null.
            if (value == null || value == DBNull.Value)
            {
                WriteNull();
                return;
            }
            // Each listed type maps to a typed writer; anything unmatched, strings included, falls
            // to the default case and is written as its ToString text.
            switch (value)
            {
                case bool boolValue:
                    WriteBool(boolValue);
                    break;

                // byte and sbyte are widened to int and written as numbers.
                case byte byteValue:
                    WriteByte(byteValue);
                    break;

                // A char becomes a one-character string, e.g. 'A' is written as "A".
                case char charValue:
                    WriteString(charValue.ToString());
                    break;

                case decimal decimalValue:
                    WriteDecimal(decimalValue);
                    break;

                case double doubleValue:
                    WriteDouble(doubleValue);
                    break;

                case short shortValue:
                    WriteShort(shortValue);
                    break;

                case int intValue:
                    WriteInteger(intValue);
                    break;

                case long longValue:
                    WriteLong(longValue);
                    break;

                case sbyte sbyteValue:
                    WriteSbyte(sbyteValue);
                    break;

                case float floatValue:
                    WriteFloat(floatValue);
                    break;

                case ushort ushortValue:
                    WriteUshort(ushortValue);
                    break;

                case uint uintValue:
                    WriteUInteger(uintValue);
                    break;

                case ulong ulongValue:
                    WriteUlong(ulongValue);
                    break;

                // Enums are written by their numeric value, never by their name.
                case Enum enumValue:
                    // A ulong-backed enum is converted with ToUInt64 because members above
                    // long.MaxValue would overflow ToInt64; every other underlying type fits in
                    // long, e.g. an int-backed member with value 3 is written as 3.
                    if (Enum.GetUnderlyingType(enumValue.GetType()) == typeof(ulong))
                        WriteUlong(Convert.ToUInt64(enumValue));
                    else
                        WriteLong(Convert.ToInt64(enumValue));
                    break;

                // DateTime and DateTimeOffset are left to Utf8JsonWriter, which writes them as ISO
                // 8601 strings.
                case DateTime dateTimeValue:
                    WriteDateTime(dateTimeValue);
                    break;

                case DateTimeOffset dateTimeOffsetValue:
                    WriteDateTimeOffset(dateTimeOffsetValue);
                    break;

                // Byte arrays are written as Base64 strings.
                case byte[] v:
                    WriteBytes(v);
                    break;

                default:
                    WriteString(value.ToString());
                    break;
            }
        }

        #endregion

        #region Private Methods for output the source data string

        private void WritePropertyName(string name)
        {
            // A name is written only directly inside an object; at the root or inside an array any
            // given name is dropped.
            if (_levels.IsEmpty() || _levels.Peek() != JsonNodeType.Object)
            {
                return;
            }
            _writer.WritePropertyName(name);
        }

        private bool IsWritePropertyValue()
        {
            // True when the innermost container is not an array, meaning the value must be written
            // under _propertyName; like WriteAsValue, it needs an open container.
            return _levels.Peek() != JsonNodeType.Array;
        }

        private void WriteDateTime(DateTime value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteString(_propertyName, value);
            }
            else
            {
                _writer.WriteStringValue(value);
            }
        }
        private void WriteDateTimeOffset(DateTimeOffset value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteString(_propertyName, value);
            }
            else
            {
                _writer.WriteStringValue(value);
            }
        }

        private void WriteBool(bool value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteBoolean(_propertyName, value);
            }
            else
            {
                _writer.WriteBooleanValue(value);
            }
        }

        private void WriteByte(byte value)
        {
            WriteInteger(value);
        }

        private void WriteSbyte(sbyte value)
        {
            WriteInteger(value);
        }

        private void WriteString(string value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteString(_propertyName, value);
            }
            else
            {
                _writer.WriteStringValue(value);
            }
        }

        private void WriteInteger(int value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }

        private void WriteUInteger(uint value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }

        private void WriteLong(long value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }
        private void WriteUlong(ulong value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }
        private void WriteShort(short value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }
        private void WriteUshort(ushort value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }

        private void WriteDouble(double value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }

        private void WriteDecimal(decimal value)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteNumber(_propertyName, value);
            }
            else
            {
                _writer.WriteNumberValue(value);
            }
        }

        private void WriteFloat(float value)
        {
            // float is formatted by hand with 17 significant digits and the invariant culture, so
            // the decimal separator is always a dot, and the text is written as a raw value; the
            // false argument keeps the writer's validation of that text on.
            var data = value.ToString("G17", CultureInfo.InvariantCulture);
            if (IsWritePropertyValue())
            {
                // Utf8JsonWriter has no WriteRawValue overload that takes a property name, so the
                // name is written as a separate token first.
                _writer.WritePropertyName(_propertyName);
                _writer.WriteRawValue(data, false);
            }
            else
            {
                _writer.WriteRawValue(data, false);
            }
        }

        private void WriteBytes(byte[] bytes)
        {
            if (IsWritePropertyValue())
            {
                _writer.WriteBase64String(_propertyName, bytes);
            }
            else
            {
                _writer.WriteBase64StringValue(bytes);
            }
        }

        #endregion

        #region Other Methods

        public void Flush()
        {
            _writer.Flush();
        }
        public override string ToString()
        {
            // Flush moves buffered bytes into the stream before the rewind; without it the end of
            // the document would be missing from the result. Setting Position needs a seekable
            // stream, and the StreamReader is not disposed, so the stream stays open.
            Flush();
            _stream.Position = 0;
            return new StreamReader(_stream).ReadToEnd();
        }
        public void Dispose()
        {
            // Only a stream created by this instance is closed; the Utf8JsonWriter is disposed in
            // every case.
            if (_innerStream)
            {
                _stream.Close();
                _stream.Dispose();
            }
            _writer.Dispose();
        }

        #endregion
    }
}
