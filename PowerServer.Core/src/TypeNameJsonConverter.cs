using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Writes a type as its name and reads a name back into the type.
/// </summary>
internal sealed class TypeNameJsonConverter : JsonConverter<Type>
{
    public override Type Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var name = reader.GetString();
        return name is null ? null : Type.GetType(name);
    }

    public override void Write(Utf8JsonWriter writer, Type value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.Name);
    }
}
