/*
 * Implements IJsonProvider on System.Text.Json. Node readers come from SysJsonNodeReader, node
 * writers from SystJsonNodeWriter, and whole-object conversion goes through JsonSerializer.
 * Deserializing uses _options, while serializing uses _SerializeOptions, which also carries
 * SysFloatConvert for float values.
 */
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalmeLia.Data
{
    internal class SysJsonProvider : IJsonProvider
    {
        /// <summary>
        /// UnsafeRelaxedJsonEscaping leaves non-ASCII and HTML-sensitive characters unescaped, and
        /// property names match regardless of case when reading.
        /// </summary>
        private readonly JsonSerializerOptions _options = new()
        {
            //几乎不会出现转义的情况，使用宽松的字符转义
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            //默认支持大小写转换
            PropertyNameCaseInsensitive = true
        };

        private readonly JsonSerializerOptions _SerializeOptions = new()
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            PropertyNameCaseInsensitive = true
        };

        public SysJsonProvider()
        {
            // The converter is added before the options are first used, because System.Text.Json
            // rejects changes to an options instance once it has been used.
            _SerializeOptions.Converters.Add(new SysFloatConvert());
        }

        public INodeReader GetNodeReader(string raw)
        {
            return SysJsonNodeReader.Parse(raw);
        }

        public INodeReader GetNodeReader(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            return SysJsonNodeReader.Parse(stream);
        }

        public INodeWriter GetNodeWriter()
        {
            return new SystJsonNodeWriter();
        }

        public INodeWriter GetNodeWriter(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            return new SystJsonNodeWriter(stream);
        }

        public string SerializeObject(object value)
        {
            // Null becomes the JSON literal null without reaching JsonSerializer.
            if (value == null)
                return "null";
            return JsonSerializer.Serialize(value, _SerializeOptions);
        }

        public T DeserializeObject<T>(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            // Null input throws, but empty or whitespace-only text gives the default value instead
            // of a parse error.
            if (string.IsNullOrWhiteSpace(value))
                return default(T);
            return JsonSerializer.Deserialize<T>(value, this._options);
        }

        public object DeserializeObject(string value, Type type)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            // Blank text returns null before the type is checked, so a null type only throws for
            // non-blank input.
            if (string.IsNullOrWhiteSpace(value))
                return null;
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return JsonSerializer.Deserialize(value, type, this._options);
        }


    }
}
