// Stand-in for the Utf8Json package (not served here): the low-level JsonWriter, with only the
// members RalmeLia.Data calls. Tokens are written as UTF-8 into a growing buffer; strings are
// escaped by System.Text.Json.
using System;
using System.Buffers;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;

namespace Utf8Json
{
    public class JsonWriter
    {
        private static readonly System.Text.Json.JsonSerializerOptions StringOptions = new System.Text.Json.JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private readonly ArrayBufferWriter<byte> _buffer = new ArrayBufferWriter<byte>();

        /// <summary>
        /// The number of bytes written so far.
        /// </summary>
        public int CurrentOffset => _buffer.WrittenCount;

        public void WriteRaw(byte[] rawValue) => _buffer.Write(rawValue);

        private void WriteAscii(string text) => _buffer.Write(Encoding.UTF8.GetBytes(text));

        public void WriteBeginArray() => WriteAscii("[");

        public void WriteEndArray() => WriteAscii("]");

        public void WriteBeginObject() => WriteAscii("{");

        public void WriteEndObject() => WriteAscii("}");

        public void WriteValueSeparator() => WriteAscii(",");

        public void WriteNull() => WriteAscii("null");

        public void WriteBoolean(bool value) => WriteAscii(value ? "true" : "false");

        public void WriteByte(byte value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteSByte(sbyte value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteInt16(short value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteInt32(int value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteInt64(long value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteUInt16(ushort value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteUInt32(uint value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteUInt64(ulong value) => WriteAscii(value.ToString(CultureInfo.InvariantCulture));

        public void WriteSingle(float value) => WriteAscii(value.ToString("R", CultureInfo.InvariantCulture));

        public void WriteDouble(double value) => WriteAscii(value.ToString("R", CultureInfo.InvariantCulture));

        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteNull();
                return;
            }

            WriteRaw(System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(value, StringOptions));
        }

        public void WritePropertyName(string propertyName)
        {
            WriteString(propertyName);
            WriteAscii(":");
        }

        public override string ToString() => Encoding.UTF8.GetString(_buffer.WrittenSpan);
    }
}
