/*
 * Stream and collection helpers. One reads a whole stream and deserializes it as JSON with
 * case-insensitive property names, falling back to a new T. The others copy items into a
 * collection or a dictionary, or read a stream's lines into a list.
 */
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
            // A JSON null yields null, so ?? returns new T(), while malformed input throws and is
            // caught below.
            return JsonSerializer.Deserialize<T>(input, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new T();
        }
        catch (Exception)
        {
            return new T();
        }
    }

    public static void AddRange<T>(ICollection<T> target, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            target.Add(item);
        }
    }

    /// <summary>
    /// Copies every entry, replacing those the target already has.
    /// </summary>
    public static void AddRange<TKey, TValue>(IDictionary<TKey, TValue> target, IDictionary<TKey, TValue> items)
    {
        foreach (var item in items)
        {
            target[item.Key] = item.Value;
        }
    }

    public static List<string> ReadLines(StreamReader reader)
    {
        var lines = new List<string>();
        string line;
        while ((line = reader.ReadLine()) is not null)
        {
            lines.Add(line);
        }
        return lines;
    }
}
