using System.Collections.Generic;

namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// PostgreSQL's special characters on top of the standard ones: the double quote that delimits
/// identifiers.
/// </summary>
public class PostgreSqlSqlCharacters : SqlCharacters
{
    protected PostgreSqlSqlCharacters(string name) : base(name)
    {
    }

    private static readonly IDictionary<string, SqlCharacters> _sqlmembers = new Dictionary<string, SqlCharacters>(_members, System.StringComparer.OrdinalIgnoreCase);
    public static readonly PostgreSqlSqlCharacters LBRACKET = new PostgreSqlSqlCharacters("\"");
    public static readonly PostgreSqlSqlCharacters RBRACKET = new PostgreSqlSqlCharacters("\"");

    protected override void Register(string name)
    {
        // The first registration wins, so RBRACKET does not replace LBRACKET for the same string.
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
