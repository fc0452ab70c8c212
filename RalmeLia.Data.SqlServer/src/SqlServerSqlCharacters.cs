using System.Collections.Generic;

namespace RalmeLia.Data.SqlServer;

/// <summary>
/// SQL Server's special characters on top of the standard ones: the brackets that delimit
/// identifiers.
/// </summary>
public class SqlServerSqlCharacters : SqlCharacters
{
    protected SqlServerSqlCharacters(string name) : base(name)
    {
    }

    private static readonly IDictionary<string, SqlCharacters> _sqlmembers = new Dictionary<string, SqlCharacters>(_members, System.StringComparer.OrdinalIgnoreCase);
    public static readonly SqlServerSqlCharacters LBRACKET = new SqlServerSqlCharacters("[");
    public static readonly SqlServerSqlCharacters RBRACKET = new SqlServerSqlCharacters("]");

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
