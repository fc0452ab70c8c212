/*
 * Metadata entries are a key plus a value tagged with their MetadataType; GroupMetadata stores its
 * level as the key.
 */
using System.Text.RegularExpressions;
using System;

namespace RalmeLia.Expressions;

public class GroupMetadata<TValue> : Metadata<TValue>
{
    /// <summary>
    /// The int level becomes the key, which matches the int cast MetadataCollection applies to
    /// Group lookups.
    /// </summary>
    public GroupMetadata(int level, TValue group) : base(level, group)
    {
    }

    public override MetadataType Type => MetadataType.Group;
}
public abstract class Metadata<TValue>
{
    public Metadata(object key, TValue value)
    {
        Key = key;
        Value = value;
    }

    public object Key { get; }
    public TValue Value { get; }

    public abstract MetadataType Type { get; }
}
