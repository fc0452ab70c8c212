/*
 * Base for tokens: it keeps the text a subclass passes in, returns it from Text and ToString, and
 * leaves the token kind to each subclass.
 */
using System;

namespace RalmeLia.Data;

public abstract class SqlToken
{
    protected String _text;

    protected SqlToken(String text)
    {
        this._text = text;
    }

    public string Text { get => this._text; }

    public abstract SqlTokenType Type { get; }

    public override string ToString()
    {
        return this.Text;
    }
}
