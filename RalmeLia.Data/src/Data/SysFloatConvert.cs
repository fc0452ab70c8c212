/*
 * A System.Text.Json converter for float. Reading uses the reader's own single-precision parse,
 * and writing emits the value as a raw JSON number with 17 significant digits.
 */
using System;
using System.Buffers.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RalmeLia.Data
{
    internal class SysFloatConvert : JsonConverter<float>
    {
        public override float Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetSingle();
        }

        public override void Write(Utf8JsonWriter writer, float value, JsonSerializerOptions options)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the thread's
            // culture. Passing false to WriteRawValue means the text is still validated as JSON.
            string str = value.ToString("G17", CultureInfo.InvariantCulture);
            writer.WriteRawValue(str, false);
        }
    }
}
