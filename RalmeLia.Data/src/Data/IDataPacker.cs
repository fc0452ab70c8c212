/*
 * Keyed raw strings in one DataFormat; AddRaw adds entries, and GetTextString returns the content
 * for a requested format.
 */
namespace RalmeLia.Data;

public interface IDataPacker
{
    int Count { get; }

    string?[] Keys { get; }

    string? Raw { get; }

    DataFormat DataFormat { get; }

    bool ContainsKey(string key);

    bool RemoveKey(string key);

    void AddRaw(string key, string? value);

    string GetTextString(DataFormat format);

    string? GetRaw(string key);
}
