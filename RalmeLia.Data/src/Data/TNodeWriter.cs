/*
 * Writes nodes as the tab-separated text that TNodeReader parses. Array and object starts write
 * nothing, each value after the first on a line is preceded by a tab, and ending an object ends
 * the line. Strings and other reference values are wrapped in double quotes. DateTime is written
 * unquoted with seven fractional digits, and null is written as the bare text null.
 */
using System;
using System.Globalization;
using System.Text;

namespace RalmeLia.Data;

internal class TNodeWriter : INodeWriter
{
    private readonly StringBuilder _builder;

    public TNodeWriter()
    {
        _builder = new StringBuilder();
    }

    public INodeWriter WriteAsArray(string name)
    {
        return this;
    }

    public INodeWriter WriteAsObject(string name)
    {
        return this;
    }

    public INodeWriter WriteAsValue(string name)
    {
        // A tab is added only when the current line already has content, so the first value of
        // each row gets no leading separator.
        if (_builder.Length > 0 && _builder[_builder.Length - 1] != '\n')
        {
            _ = _builder.Append('\t');
        }

        return this;
    }

    public void WriteEndArray()
    {
        // Ends a last row that has no line break yet, without adding an empty line after a row
        // that already has one.
        if (_builder.Length > 0 && _builder[_builder.Length - 1] != '\n')
        {
            _ = _builder.AppendLine();
        }
    }

    public void WriteEndObject()
    {
        _ = _builder.AppendLine();
    }

    public void WriteNull()
    {
        _ = _builder.Append("null");
    }

    public void WriteRawValue(string raw)
    {
        _ = _builder.Append(raw);
    }

    public void WriteValue(object value)
    {
        var quoted = AddQuotation(value);
        _ = _builder.Append(quoted == null ? "null" : Convert.ToString(quoted, CultureInfo.InvariantCulture));
    }

    public override string ToString()
    {
        return _builder.ToString();
    }

    private object AddQuotation(object value)
    {
        if (value is DateTime)
        {
            // DateTime comes back as an unquoted string, so it is written without quotes even
            // though other strings get them.
            return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff");
        }

        // Value types such as int, bool or enums are written through invariant-culture ToString
        // without quotes, and null is passed on so WriteValue writes null.
        if (value == null || value.GetType().IsValueType)
        {
            return value;
        }

        return $"\"{value}\"";
    }
}
