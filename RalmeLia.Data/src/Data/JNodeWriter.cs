/*
 * Builds JSON text in an in-memory StringBuilder through Newtonsoft.Json's JsonTextWriter, behind
 * INodeWriter. Callers open containers or values by name, close each container with the matching
 * end call, and read the text so far with ToString.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace RalmeLia.Data
{
    internal class JNodeWriter : INodeWriter
    {
        private readonly JsonWriter _writer;
        private readonly StringBuilder _builder;

        public JNodeWriter()
        {
            this._writer = new JsonTextWriter(new StringWriter(_builder = new StringBuilder()));
        }

        public INodeWriter WriteAsArray(string name)
        {
            this.WritePropertyName(name);
            this._writer.WriteStartArray();
            return this;
        }

        public INodeWriter WriteAsObject(string name)
        {
            this.WritePropertyName(name);
            this._writer.WriteStartObject();
            return this;
        }

        /// <summary>
        /// Only writes the name. The caller must follow with WriteValue, WriteNull or
        /// WriteRawValue.
        /// </summary>
        public INodeWriter WriteAsValue(string name)
        {
            this.WritePropertyName(name);
            return this;
        }

        public void WriteEndArray()
        {
            this._writer.WriteEndArray();
        }

        public void WriteEndObject()
        {
            this._writer.WriteEndObject();
        }

        public void WriteNull() => this._writer.WriteNull();

        public void WriteRawValue(string raw)
        {
            _writer.WriteRawValue(raw);
        }

        public void WriteValue(object? value)
        {
            _writer.WriteValue(value);
        }

        public override string ToString() => _builder.ToString();

        /// <summary>
        /// Names are dropped at the document start and inside arrays, where JSON has no property
        /// names, so the same calls serve root values and array elements. For example,
        /// WriteAsObject("x") as the first call writes just "{".
        /// </summary>
        private void WritePropertyName(string name)
        {
            if (_writer.WriteState == WriteState.Array || _writer.WriteState == WriteState.Start)
                return;
            _writer.WritePropertyName(name);
        }
    }
}
