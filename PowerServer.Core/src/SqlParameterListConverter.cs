/*
 * Reads a JSON array of arrays into SqlParameter objects; it only deserializes.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using PowerServer.Core;

internal sealed class SqlParameterListConverter : JsonConverter<IList<SqlParameter>>
{
    public SqlParameterListConverter()
    {
    }

    public override IList<SqlParameter>? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        List<SqlParameter> spParameters = new();

        // JSON null gives an empty list rather than null, because spParameters is returned either
        // way.
        List<object[]>? inputParameters = JsonSerializer.Deserialize(ref reader, typeof(List<object[]>), options) as List<object[]>;
        if (inputParameters != null)
        {
            // Only the entries that ArgumentArrayConverter.NoneBlobParameters yields become
            // parameters, kept in the order it returns them.
            foreach (var inputPart in ArgumentArrayConverter.NoneBlobParameters(inputParameters))
            {
                var spParam = SqlParameter.Create(inputPart, true);
                spParameters.Add(spParam);
            }
        }

        return spParameters;
    }

    public override void Write(Utf8JsonWriter writer, IList<SqlParameter> value, JsonSerializerOptions options)
    {
        // Serializing a parameter list with this converter always throws NotSupportedException.
        throw new NotSupportedException();
    }
}
