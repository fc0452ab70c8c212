using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Provides bool parsing from different formats/representations.
/// This can be used when we are getting non-standard boolean values within a json string that would not convert to bool properly with the normal deserializer.
/// For example it allows us to convert "-1" to "true" and "0" to "false"
/// </summary>
internal sealed class FlexibleBoolConverter : JsonConverter<bool>
{
    public FlexibleBoolConverter()
        : base()
    {
    }

    public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null reads as false instead of failing.
        if (reader.TokenType == JsonTokenType.Null) return false;
        try
        {
            if (reader.TokenType == JsonTokenType.String)
            {
                var s = reader.GetString();
                // "-1" and "0" are checked before Convert.ToBoolean, which accepts only
                // "true"/"false" in any case, so any other text throws.
                if (s.Equals("-1", StringComparison.OrdinalIgnoreCase))
                    return true;
                else if (s.Equals("0", StringComparison.OrdinalIgnoreCase))
                    return false;
                else
                    return Convert.ToBoolean(s);
            }
            else if (reader.TokenType == JsonTokenType.Number)
            {
                // Any nonzero integer is true; a number outside the Int32 range or with a fraction
                // makes GetInt32 throw.
                return Convert.ToInt32(reader.GetInt32()) != 0;
            }
            else if (reader.TokenType == JsonTokenType.True || reader.TokenType == JsonTokenType.False)
            {
                return reader.GetBoolean();
            }

            return Convert.ToBoolean(reader.GetString());
        }
        catch (Exception)
        {
            // Every failure is rethrown as a plain Exception naming the value and target type.
            throw new Exception(string.Format("Unable to convert \"{0}\" to \"{1}\". It was not compatable", reader.GetString(), typeToConvert));
        }
    }

    public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
    {
        // Always writes a real JSON true/false, whatever form was read.
        writer.WriteBooleanValue(value);
    }
}
