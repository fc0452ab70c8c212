/*
 * Registers a fixed set of single-character SQL punctuation and whitespace tokens as shared
 * instances, following the same pattern as SqlKeywords. Each static field's constructor calls
 * Register, which stores the instance in the case-insensitive _members dictionary that Parse and
 * IsCharacter read. _members must stay declared above the fields, because static initializers run
 * in textual order.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
  public class SqlCharacters
  {
    protected string _name;

    protected static IDictionary<string, SqlCharacters> _members = new Dictionary<string, SqlCharacters>(StringComparer.OrdinalIgnoreCase);

    protected SqlCharacters(string name)
    {
      Register(name);
    }

    protected virtual void Register(string name)
    {
      if (!_members.ContainsKey(name))
      {
        _members.Add(name, this);
      }
      _name = name;
    }

    public static SqlCharacters Parse(string value)
    {
      if (_members.ContainsKey(value))
      {
        return _members[value];
      }
      return NOTHING;
    }

    public static bool IsCharacter(string value)
    {
      return _members.ContainsKey(value);
    }

    public static readonly SqlCharacters NOTHING = new SqlCharacters(string.Empty);

    public static readonly SqlCharacters Comma = new SqlCharacters(",");

    public static readonly SqlCharacters Semicolon = new SqlCharacters(";");

    public static readonly SqlCharacters OpenParentheses = new SqlCharacters("(");

    public static readonly SqlCharacters CloseParentheses = new SqlCharacters(")");

    public static readonly SqlCharacters OpenBraces = new SqlCharacters("{");

    public static readonly SqlCharacters CloseBraces = new SqlCharacters("}");

    public static readonly SqlCharacters Space = new SqlCharacters(" ");

    public static readonly SqlCharacters Tab = new SqlCharacters("\t");

    /// <summary>
    /// Carriage return and line feed are separate entries, so Parse("\r\n") returns NOTHING; each
    /// character has to be looked up on its own.
    /// </summary>
    public static readonly SqlCharacters CarriageReturn = new SqlCharacters("\r");

    public static readonly SqlCharacters LineFeed = new SqlCharacters("\n");

    public static readonly SqlCharacters Period = new SqlCharacters(".");

    public override string ToString() 	
    {
      return _name;
    }
  }
}
