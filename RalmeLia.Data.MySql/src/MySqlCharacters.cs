using System.Collections.Generic;

namespace RalmeLia.Data.MySql;

/// <summary>
/// MySQL's special characters on top of the standard ones: the backtick that delimits
/// identifiers.
/// </summary>
public class MySqlCharacters : SqlCharacters
{
    protected MySqlCharacters(string name) : base(name)
    {
    }

    /// <summary>
    /// Static fields initialize in text order, so this copy of the standard characters must stay
    /// above BACKTICK. Lookups ignore case.
    /// </summary>
    private static readonly IDictionary<string, SqlCharacters> _sqlmembers = new Dictionary<string, SqlCharacters>(_members, System.StringComparer.OrdinalIgnoreCase);
    public static readonly MySqlCharacters BACKTICK = new MySqlCharacters("`");

    protected override void Register(string name)
    {
        // The first registration of a spelling wins.
        if (!_sqlmembers.ContainsKey(name))
        {
            _sqlmembers.Add(name, this);
        }
        _name = name;
    }

    public static bool IsCharacter(string value)
    {
        return _sqlmembers.ContainsKey(value);
    }

    public static SqlCharacters Parse(string value)
    {
        if (_sqlmembers.ContainsKey(value))
        {
            return _sqlmembers[value];
        }
        return NOTHING;
    }
}
