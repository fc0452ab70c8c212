using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

internal static class JsonDeserializer
{
    public static async Task<T> GetAsync<T>(this StreamReader reader) where T : new()
    {
        try
        {
            string input = await reader.ReadToEndAsync();
            // Keys match case-insensitively; a JSON null gives a new T.
            return JsonSerializer.Deserialize<T>(input, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new T();
        }
        catch (Exception)
        {
            // Any read or parse failure gives a default T, so callers cannot tell bad input from
            // an empty object.
            return new T();
        }
    }
}
