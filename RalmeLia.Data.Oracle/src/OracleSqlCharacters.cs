/*
 * Keeps a case-insensitive registry of SQL character tokens, seeded from the base class's members
 * and holding Oracle's double-quote delimiters, and answers lookups against it.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.Oracle;

public class OracleSqlCharacters : SqlCharacters
{
    protected OracleSqlCharacters(string name) : base(name)
    {
    }

    /// <summary>
    /// Static fields initialise in textual order, so this dictionary exists before LBRACKET and
    /// RBRACKET are constructed.
    /// </summary>
    private static readonly IDictionary<string, SqlCharacters> _sqlmembers = new Dictionary<string, SqlCharacters>(_members, System.StringComparer.OrdinalIgnoreCase);
    public static readonly OracleSqlCharacters LBRACKET = new OracleSqlCharacters("\"");
    public static readonly OracleSqlCharacters RBRACKET = new OracleSqlCharacters("\"");

    protected override void Register(string name)
    {
        // A name already present keeps its first instance rather than throwing, but _name is still
        // set on this instance.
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

    /// <summary>
    /// An unknown value returns NOTHING rather than null.
    /// </summary>
    public static SqlCharacters Parse(string value)
    {
        if (_sqlmembers.ContainsKey(value))
        {
            return _sqlmembers[value];
        }
        return NOTHING;
    }
}
