/*
 * Model values addressed by index, read through the indexer or typed and untyped getters, and set
 * one at a time or all at once.
 */
namespace RalmeLia.Data;

internal interface IDynamicModelBase
{
    object this[int index] { get; set; }

    TValue GetValue<TValue>(int index);

    object? GetValue(int index);

    void SetValue(int index, object? value);

    void SetValues(object?[] values);
}
