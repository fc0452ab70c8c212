/*
 * Keyed raw strings in one DataFormat that can be checked, listed, read and removed.
 */
namespace RalmeLia.Data;

public interface IDataUnpacker
{
    string Raw { get; }

    DataFormat DataFormat { get; }

    int Count { get; }

    string[] Keys { get; }

    bool ContainsKey(string key);

    bool RemoveKey(string key);

    string? GetRaw(string key);
}
