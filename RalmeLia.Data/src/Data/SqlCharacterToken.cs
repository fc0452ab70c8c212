/*
 * Wraps a SqlCharacters value as a token whose text is that value's string form and whose Type is
 * always Character; the string constructor parses the text first.
 */
using System;

namespace RalmeLia.Data;

public class SqlCharacterToken : SqlToken
{
    public SqlCharacterToken(String text)
        : this(SqlCharacters.Parse(text))
    {
    }

    public SqlCharacterToken(SqlCharacters characters)
        : base(characters.ToString())
    {
        this.Character = characters;
    }

    public SqlCharacters Character { get; }

    public override SqlTokenType Type
    {
        get { return SqlTokenType.Character; }
    }
}
