/*
 * Binding shapes for an update request, in which each buffer's JSON is captured as raw text.
 * BufferDataConverter reads whatever JSON value sits in a buffer property and stores its
 * serialized text. On write it emits that text unchanged, or null when the text is blank.
 */
using System.Text.Json.Serialization;

namespace DallaVo.Data.AspNetCore
{
    internal class InternalDwUpdateRequest
    {
        public IList<object> Header { get; set; }
        public DwUpdateConent Content { get; set; }
    }

    internal class DwUpdateConent
    {
        public DwBufferData Data { get; set; }
        public IList<object> Properties { get; set; }
    }

    internal class DwBufferData
    {
        [JsonConverter(typeof(BufferDataConverter))]
        public string DeleteRows { get; set; }

        [JsonConverter(typeof(BufferDataConverter))]
        public string PrimaryRows { get; set; }

        [JsonConverter(typeof(BufferDataConverter))]
        public string FilterRows { get; set; }

        private class BufferDataConverter : JsonConverter<string>
        {
            public override string Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // JsonNode.Parse consumes the whole current value, arrays and objects included,
                // and leaves the reader past it, as a converter's Read must.
                var node = System.Text.Json.Nodes.JsonNode.Parse(ref reader);
                return node.ToJsonString();
            }

            public override void Write(System.Text.Json.Utf8JsonWriter writer, string value, System.Text.Json.JsonSerializerOptions options)
            {
                if(!string.IsNullOrWhiteSpace(value))
                {
                    // WriteRawValue writes the text as-is, so it must be valid JSON or the writer
                    // throws.
                    writer.WriteRawValue(value);
                }
                else
                {
                    writer.WriteNullValue();
                }
            }
        }
    }
    
}
