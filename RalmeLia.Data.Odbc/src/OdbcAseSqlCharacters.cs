/*
 * Adds ASE's square brackets to a case-insensitive copy of the base character members. IsCharacter
 * and Parse look up there and return NOTHING for unknown text.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data.Odbc;

public class OdbcAseSqlCharacters : SqlCharacters
{
    /// <summary>
    /// Declared first so that it exists before LBRACKET and RBRACKET are constructed, since static
    /// initializers run in textual order.
    /// </summary>
    private static readonly IDictionary<string, SqlCharacters> _sqlmembers = new Dictionary<string, SqlCharacters>(_members, StringComparer.OrdinalIgnoreCase);

    public static readonly OdbcAseSqlCharacters LBRACKET = new("[");

    public static readonly OdbcAseSqlCharacters RBRACKET = new("]");

    protected OdbcAseSqlCharacters(string name) : base(name)
    {
    }

    protected override void Register(string name)
    {
        // A duplicate name keeps the first registered member but still sets this instance's name.
        if (!_sqlmembers.ContainsKey(name))
        {
            _sqlmembers.Add(name, this);
        }

        this._name = name;
    }

    public static bool IsCharacter(string value)
    {
        return _sqlmembers.ContainsKey(value);
    }

    public static SqlCharacters Parse(string value)
    {
        return _sqlmembers.TryGetValue(value, out var member) ? member : NOTHING;
    }
}
