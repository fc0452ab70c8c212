/*
 * Builds an indented XML document in a StringBuilder through an XmlWriter. Each array, object or
 * value call opens an element, and the matching end call closes it and flushes, so ToString shows
 * everything written so far. WriteValue, WriteNull and WriteRawValue close the element themselves,
 * so a value is opened with WriteAsValue and then needs exactly one of those calls.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace RalmeLia.Data;

internal class XNodeWriter : INodeWriter
{
    const string ROOTREFIX = "ArrayOf";
    private readonly XmlWriter _writer;
    private readonly StringBuilder _builder;

    public XNodeWriter()
    {
        _writer = XmlWriter.Create(_builder = new StringBuilder(), CreateXmlWriterSettings());
    }


    private XmlWriterSettings CreateXmlWriterSettings()
    {
        return new XmlWriterSettings
        {
            Indent = true,
            OmitXmlDeclaration = false
        };
    }

    public INodeWriter WriteAsArray(string name)
    {
        if (_writer.WriteState == WriteState.Start)
        {
            // Only the outermost array gets the ArrayOf prefix; for example WriteAsArray("User")
            // as the first call writes ArrayOfUser, while nested arrays keep their name.
            _writer.WriteStartElement(ROOTREFIX + name);
        }
        else
        {
            _writer.WriteStartElement(name);
        }

        return this;
    }

    public INodeWriter WriteAsObject(string name)
    {
        _writer.WriteStartElement(name);
        return this;
    }

    public INodeWriter WriteAsValue(string name)
    {
        _writer.WriteStartElement(name);
        return this;
    }

    public void WriteEndArray()
    {
        _writer.WriteEndElement();
        _writer.Flush();
    }

    public void WriteEndObject()
    {
        _writer.WriteEndElement();
        _writer.Flush();
    }

    public void WriteNull()
    {
        // Null becomes an empty element, because only the end tag follows WriteAsValue.
        WriteEndObject();
    }

    public void WriteRawValue(string raw)
    {
        // Removes any XML declaration from the raw fragment so it can sit inside the current
        // element; a null fragment leaves the element empty.
        var regex = new Regex("<\\?xml.*\\?>", RegexOptions.Compiled);
        raw = raw == null ? null : regex.Replace(raw, "");
        if (raw != null)
        {
            _writer.WriteRaw(raw);
        }

        WriteEndObject();
    }

    public void WriteValue(object value)
    {
        if (value != null)
        {
            // Guid, DateTime, TimeSpan and DateTimeOffset are turned into text first, so they use
            // these fixed formats instead of XmlWriter's own typed formatting.
            if (value.GetType() == typeof(Guid))
            {
                value = value.ToString();
            }
            else if (value.GetType().IsEnum)
            {
                // Enums are written as their underlying integer value.
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            else if (value is DateTime)
            {
                value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff");
            }
            else if (value is TimeSpan)
            {
                value = ((TimeSpan)value).ToString();
            }
            else if (value is DateTimeOffset t)
            {
                // zzz writes the offset as a sign followed by hours and minutes separated by a
                // colon.
                value = t.ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            _writer.WriteValue(value);
        }

        WriteEndObject();
    }

    public override string ToString()
    {
        return _builder.ToString();
    }
}
