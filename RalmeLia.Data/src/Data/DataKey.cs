using System.Linq;

namespace RalmeLia.Data;

/// <summary>
/// Data key for data nodes.
/// </summary>
/// <remarks>
/// Data key can be nested, ie. a parent data key can have multiple sub keys, such as:
/// {root = {country = {china = {beijing, shanghai, ...}}}}
/// </remarks>
public class DataKey
{
    private readonly NodeType _type;
    
    private readonly string? _raw;
    
    private readonly DataKey[]? _keys;
    
    /// <summary>
    /// Only the field matching _type is set; the others keep their defaults.
    /// </summary>
    private readonly (DataKey, int) _pair;

    public DataKey(string name)
    {
        _raw = name;
        _type = NodeType.Raw;
    }

    public DataKey(params DataKey[] key)
    {
        _keys = key;
        _type = NodeType.Keys;
    }

    public DataKey(DataKey name, int index)
    {
        _pair = (name, index);
        _type = NodeType.Pair;
    }

    /// <summary>
    /// Lets plain strings be passed wherever a DataKey is expected.
    /// </summary>
    public static implicit operator DataKey(string str)
    {
        return new DataKey(str);
    }

    /// <summary>
    /// Example: Pair of Keys("a","b") with index 2 renders "a.b[2]" with the default separators.
    /// </summary>
    public string ToTextString(string separator = ".", string indexLeft = "[", string indexRight = "]")
    {
        return _type switch
        {
            NodeType.Raw => _raw!,
            NodeType.Keys => string.Join(separator, _keys!.Select(x => x.ToTextString(separator, indexLeft, indexRight))),
            NodeType.Pair => $"{_pair.Item1.ToTextString(separator, indexLeft, indexRight)}{indexLeft}{_pair.Item2}{indexRight}",
            _ => string.Empty,
        };
    }

    enum NodeType
    {
        Raw,
        Keys,
        Pair
    }
}
