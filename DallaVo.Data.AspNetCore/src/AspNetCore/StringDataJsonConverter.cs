/*
 * Treats string properties as JSON text that is already built. Reading returns the token's string.
 * Writing inserts the string as a raw JSON value, or writes null when the value is null.
 */
namespace DallaVo.Data.AspNetCore
{
	using System;
	using System.Text.Encodings.Web;
	using System.Text.Json;
	using System.Text.Json.Serialization;

	internal class StringDataJsonConverter : JsonConverter<string>
    {
        public override string? Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options) =>
        reader.GetString();

        public override void Write(
            Utf8JsonWriter writer,
            string? value,
            JsonSerializerOptions options)
        {
            if (value != null)
            {
                // WriteRawValue checks by default that the text is valid JSON, so a value like abc
                // throws, while [1,2] is written as an array.
                writer.WriteRawValue(value);
            }
            else
            {
                writer.WriteNullValue();
            }
        }
    }
}
