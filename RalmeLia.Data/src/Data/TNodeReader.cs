/*
 * Reads tab-separated text as a two-level node tree. The top-level reader wraps the whole text in
 * a TextReader and reports each line as an Object node. ReadAsNode splits the current line into
 * fields and returns a child reader over that string array, whose Read steps through the fields as
 * Value nodes. Fields that start with a double quote may hold tabs and line breaks, and
 * ValueReader strips the outer quotes and turns the bare text null into a null value. Read must
 * succeed before ReadAsNode or ValueReader is used, and any call after the end throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RalmeLia.Data.Properties;

namespace RalmeLia.Data;

internal class TNodeReader : INodeReader
{
    /// <summary>
    /// Only the row constructor sets this field and only the text constructor sets _reader, so Read
    /// tells the two levels apart by which one is non-null.
    /// </summary>
    private readonly IEnumerator _row;
    private readonly TextReader _reader;

    public static INodeReader Parse(string raw)
    {
        return new TNodeReader(raw);
    }

    public TNodeReader(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            throw new Exception(Resource.DATAREADER_NOTNULL_EXCEPTION);

        // The top level is reported as an array of rows.
        NodeType = DataNodeType.Array;
        _reader = new StringReader(text);
    }

    private TNodeReader(string[] row)
    {
        _row = row.GetEnumerator();
    }

    public int Depth { get; private set; }

    public bool IsEnd { get; private set; }

    public bool IsEmpty { get; private set; }

    public string Name { get; private set; }

    public string CurrentNodeName { get; private set; }

    public DataNodeType NodeType { get; private set; }

    public DataNodeType CurrentNodeType { get; private set; }

    public IValueReader ValueReader
    {
        get
        {
            CheckEnd();
            if (CurrentNodeType != DataNodeType.Value)
            {
                throw new FormatException($"Unexpected token '{_reader.Peek()}'.");
            }

            object value = null;
            // Only the bare text null becomes a null value; a quoted "null" keeps its text once
            // the quotes are trimmed.
            if (!_row.Current.Equals("null"))
            {
                value = TrimQuotation((string)_row.Current);
            }

            return new TValueReader(CurrentNodeName, value);
        }
    }

    public bool Read()
    {
        CheckEnd();
        CurrentNodeName = null;
        if (_reader is not null)
        {
            // Read only peeks and does not consume the line, so after each successful Read the
            // caller must call ReadAsNode to move past the row.
            if (_reader.Peek() < 0)
            {
                IsEnd = true;
                return false;
            }

            CurrentNodeType = DataNodeType.Object;
        }
        else
        {
            if (!_row.MoveNext())
            {
                IsEnd = true;
                return false;
            }

            CurrentNodeType = DataNodeType.Value;
        }

        return true;
    }

    public INodeReader ReadAsNode()
    {
        CheckEnd();

        if (CurrentNodeType == DataNodeType.Value)
        {
            throw new FormatException($"Unexpected token '{_row.Current}'.");
        }

        return new TNodeReader(ReadRow());
    }

    private string[] ReadRow()
    {
        // Scans characters until an unquoted line break and splits fields on unquoted tabs, with
        // delimiter recording whether the scan is inside a quoted field. A quote opens a field
        // only at the start of the row or right after a tab. The quote characters stay in the
        // field text, and TrimQuotation removes them later.
        var builder = new StringBuilder(512);
        var fields = new List<string>();
        bool delimiter = false;
        int position = 0;

        while (_reader.Peek() > 0)
        {
            var ch = (char)_reader.Read();
            var next = (char)_reader.Peek();

            if (ch == '\r')
            {
                // CRLF ends the row only outside quotes, and the LF is consumed so the next row
                // starts cleanly. A CR inside quotes, or one not followed by LF, is kept in the
                // field.
                if (next == '\n' && !delimiter)
                {
                    _ = _reader.Read();
                    break;
                }

                builder.Append(ch);
            }
            else if (ch == '\n')
            {
                // A bare LF also ends the row outside a quoted field.
                if (!delimiter)
                {
                    break;
                }

                builder.Append(ch);
            }
            else if (ch == '\t')
            {
                // A tab inside a quoted field is kept; otherwise it ends the field.
                if (delimiter)
                {
                    builder.Append(ch);
                }
                else
                {
                    fields.Add(builder.ToString());
                    builder.Clear();
                }

                // A quote right after a tab opens a quoted field; for example a\t"b\tc"\r\n gives
                // the two fields a and "b\tc", with the inner tab kept.
                if (next == '"')
                {
                    delimiter = true;
                }
            }
            else if (ch == '"')
            {
                // A quote closes the quoted field only when a tab or line break follows it; a
                // quote anywhere else is kept as an ordinary character.
                if (next == '\t' || next == '\r' || next == '\n')
                {
                    delimiter = false;
                }
                else if (position == 0)
                {
                    delimiter = true;
                }

                builder.Append(ch);
            }
            else
            {
                builder.Append(ch);
            }

            position++;
        }

        // Tabs inside quotes stay within their field.
        fields.Add(builder.ToString());
        // The last field is added after the loop, so a row with n unquoted tabs yields n+1 fields,
        // and an empty line yields one empty field.
        return fields.ToArray();
    }

    public IValueReader ReadAsRaw()
    {
        throw new NotImplementedException();
    }

    public void SkipCurrentNode()
    {
        throw new NotImplementedException();
    }

    private void CheckEnd()
    {
        if (IsEnd)
        {
            throw new FormatException($"The node has been read to the end.");
        }
    }

    private string TrimQuotation(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            // Empty or whitespace values are returned unchanged. Otherwise at most one leading and
            // one trailing quote are removed, each on its own, so "abc becomes abc and a lone
            // quote becomes an empty string.
            return value;
        }

        if (value[0] == '"')
        {
            value = value.Substring(1);
        }

        if (value.Length > 0 && value[value.Length - 1] == '"')
        {
            value = value.Substring(0, value.Length - 1);
        }

        return value;
    }
}
