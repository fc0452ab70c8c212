/*
 * Walks XML as a tree of nodes over one shared XmlReader. Parse positions the reader on the
 * document's first element, and ReadAsNode returns a child reader over the same XmlReader that
 * remembers the depth where it started. Read moves to the next element, text or CDATA node,
 * reports elements as Object and text as Value, and stops at the end tag at its own depth. Parent
 * and child share the reader, so a child must be read to its end, or skipped with SkipCurrentNode,
 * before the parent continues.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using RalmeLia.Data.Properties;

namespace RalmeLia.Data;

internal class XNodeReader : INodeReader
{
    /// <summary>
    /// A root element named root, in any case, marks the document as a single object; any other
    /// name makes it an array.
    /// </summary>
    private const string STANDARDROOT = "root";
    private readonly int _depth;
    private readonly bool _isEmpty;
    private readonly XmlReader _reader;
    /// <summary>
    /// Set after Skip or ReadInnerXml, which already move the XmlReader forward, so the next Read
    /// looks at the current node instead of reading past it.
    /// </summary>
    private bool _positioned;

    public static INodeReader Parse(string raw)
    {
        return new XNodeReader(raw);
    }

    public static INodeReader Parse(Stream raw)
    {
        return new XNodeReader(raw);
    }

    private XNodeReader(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
        {
            throw new XmlException(Resource.DATAREADER_NOTNULL_EXCEPTION);
        }

        _reader = XmlReader.Create(new StringReader(raw), CreateXmlReaderSettings());
        InitNode();
    }

    private XNodeReader(Stream raw)
    {
        // Reading Length needs a seekable stream, and an empty stream is rejected just like empty
        // text.
        if (raw == null || raw.Length <= 0)
        {
            throw new XmlException(Resource.DATAREADER_NOTNULL_EXCEPTION);
        }

        _reader = XmlReader.Create(new StreamReader(raw), CreateXmlReaderSettings());
        InitNode();
    }

    private XmlReaderSettings CreateXmlReaderSettings()
    {
        return new XmlReaderSettings
        {
            IgnoreComments = true,
            IgnoreWhitespace = true,
            IgnoreProcessingInstructions = true
        };
    }

    private XNodeReader(XmlReader reader, string name, DataNodeType type)
    {
        // Depth and the empty flag are captured while the reader sits on the child's start
        // element, so Read can later recognize that element's own end tag.
        _depth = reader.Depth;
        _reader = reader;
        // A self-closing element has no end tag, so this flag is how Read knows there is nothing
        // inside it.
        _isEmpty = reader.IsEmptyElement;
        Name = name;
        NodeType = type;
    }

    public bool IsEnd { get; private set; }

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
                throw new JsonReaderException("Unexpected token '" + Name + "'.");
            }

            // XmlReader gives text nodes an empty name, so the value is labelled with this
            // reader's element name instead.
            return new XValueReader(Name, _reader.Value);
        }
    }

    public INodeReader ReadAsNode()
    {
        CheckEnd();

        // Only an element can become a child reader; a text node or any other node type throws.
        if (CurrentNodeType == DataNodeType.Object)
        {
            if (_reader.NodeType == XmlNodeType.Element)
            {
                return new XNodeReader(_reader, CurrentNodeName, CurrentNodeType);
            }
        }

        throw new XmlException("Unexpected token '" + _reader.Name + "'.");
    }

    public IValueReader ReadAsRaw()
    {
        _positioned = false;
        // ReadInnerXml returns the markup inside the current element and moves past its end tag.
        // If the reader then sits at this reader's own depth, it can only be on this level's end
        // tag, so the level is finished.
        var reader = new XValueReader(_reader.Name, _reader.ReadInnerXml());
        if (_depth == _reader.Depth)
        {
            IsEnd = true;
        }

        return reader;
    }

    public bool Read()
    {
        CheckEnd();
        if (_isEmpty)
        {
            IsEnd = true;
            return false;
        }

        // Node types other than element, text, CDATA and the closing end tag are stepped over.
        // Comments, whitespace and processing instructions are already dropped by the reader
        // settings.
        while (_positioned || _reader.Read())
        {
            _positioned = false;
            // Only an end tag at this reader's own depth ends it; end tags of deeper elements are
            // passed over.
            if (_reader.NodeType == XmlNodeType.EndElement && _depth == _reader.Depth)
            {
                IsEnd = true;
                return false;
            }

            if (_reader.NodeType == XmlNodeType.Element || _reader.NodeType == XmlNodeType.Text || _reader.NodeType == XmlNodeType.CDATA)
            {
                CurrentNodeName = _reader.Name;
                if (_reader.NodeType == XmlNodeType.Element)
                {
                    CurrentNodeType = DataNodeType.Object;
                }
                else
                {
                    CurrentNodeType = DataNodeType.Value;
                }

                return true;
            }
        }

        // Running out of input also ends the reader.
        IsEnd = true;
        return false;
    }

    public void SkipCurrentNode()
    {
        // Skip moves past the whole current element, children included, to the node that follows
        // it.
        _reader.Skip();
        _positioned = true;
        if (_reader.NodeType == XmlNodeType.EndElement && _depth == _reader.Depth)
        {
            IsEnd = true;
        }
    }

    private void InitNode()
    {
        // IsEnd stays true unless a start element is found, and a document with no element at all
        // then throws below.
        IsEnd = true;
        while (_reader.Read())
        {
            if (_reader.NodeType == XmlNodeType.Element)
            {
                if (_reader.Name.Equals(STANDARDROOT, StringComparison.OrdinalIgnoreCase))
                {
                    NodeType = DataNodeType.Object;
                }
                else
                {
                    NodeType = DataNodeType.Array;
                }

                Name = _reader.Name;
                IsEnd = false;
                break;
            }
        }

        if (_reader.NodeType != XmlNodeType.Element)
        {
            throw new XmlException("Unexpected token '" + _reader.Name + "'.");
        }
    }

    private void CheckEnd()
    {
        if (IsEnd)
        {
            throw new XmlException($"The node has been read to the end.");
        }
    }
}
