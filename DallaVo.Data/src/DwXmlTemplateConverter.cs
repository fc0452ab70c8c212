/*
 * Turns a template XML string into a text template: each band marked with the custom __pbband
 * attribute gets an @foreach loop, and text nodes, CDATA sections and attribute values become
 * @(...) or @partial(...) expressions. Convert first records whether the metadata has groups or
 * reports. A first pass loads the XML into _doc and rewrites __pbband into __foreach loop headers.
 * A second pass streams the re-serialized XML with an XmlReader and writes the result into
 * _builder. Both passes share _doc, the counters and _loopEmnts, so one call must finish before
 * another starts on the same instance.
 */
using System.Text;
using System.Xml;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwXmlTemplateConverter : IDwTemplateConverter
{
    /// <summary>
    /// Marker attribute that the first pass reads and then removes; a value of group or detail, in
    /// any case, selects the kind of loop, and any other value is only removed.
    /// </summary>
    private const string LOOPATTR = "__pbband";

    /// <summary>
    /// Carries the loop header from the first pass to WriteElement, which prints it before the
    /// element and never copies the attribute itself.
    /// </summary>
    private const string ATTRIBUTE = "__foreach";

    private const string GROUP = "group";

    private const string DETAIL = "detail";

    private bool _isGroupDw;

    /// <summary>
    /// Number for the next group variable; it restarts at 1 for each conversion, so loops are named
    /// group1, group2 and so on in the order they are visited.
    /// </summary>
    private int _count;

    /// <summary>
    /// Position in _doc's element list that pairs each element the reader meets with its node in
    /// _doc.
    /// </summary>
    private int _elementIndex;

    private XmlDocument? _doc;

    private XmlReader? _reader;

    /// <summary>
    /// Keys of the form name[depth] whose end tag must be followed by a closing brace.
    /// </summary>
    private IList<string> _loopEmnts;

    private IMetaList<IReportMeta>? _reports;

    private bool _isCompositeDw;

    private StringBuilder? _builder;

    #region Methods

    public string Convert(IDwMeta dwMeta, string pbTemplate)
    {
        // GetProcessing must run first, because SetAttribute and IsReport read the flags and
        // report list it sets.
        GetProcessing(dwMeta);
        return Convert(pbTemplate);
    }

    private void GetProcessing(IDwMeta dwMeta)
    {
        _reports = dwMeta.Reports;

        if (dwMeta.Groups.Count > 0)
        {
            _isGroupDw = true;
        }

        if (_reports.Count() > 0)
        {
            _isCompositeDw = true;
        }
    }

    private string Convert(string raw)
    {
        _builder = new StringBuilder();

        try
        {
            _count = 1;
            _elementIndex = 0;
            _loopEmnts = new List<string>();
            // The rewrite must come before reading, because the reader consumes the rewritten XML,
            // not the raw input.
            raw = AddForeach(raw);
            // Comments, whitespace and processing instructions are kept so that the switch below
            // can copy them through.
            using (_reader = XmlReader.Create(new StringReader(raw), CreateXmlReaderSettings()))
            {
                while (_reader.Read())
                {
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.XmlDeclaration:
                            WriteXmlDeclaration();
                            break;
                        case XmlNodeType.Element:
                            WriteElement();
                            break;
                        case XmlNodeType.Text:
                            _builder.Append(GetExpression());
                            break;
                        case XmlNodeType.CDATA:
                            _builder.Append($"<![CDATA[{GetExpression()}]]>");
                            break;
                        case XmlNodeType.Entity:
                        case XmlNodeType.Notation:
                            _builder.Append(_reader.Value);
                            break;
                        case XmlNodeType.Comment:
                            _builder.Append($"<!--{_reader.Value}-->");
                            break;
                        case XmlNodeType.EndElement:
                            WriteEndElement();
                            break;
                        case XmlNodeType.ProcessingInstruction:
                            _builder.Append($"<?{_reader.Name} {_reader.Value}?>");
                            break;
                        case XmlNodeType.Whitespace:
                            _builder.Append(_reader.Value);
                            break;
                    }
                }
            }
        }
        catch (XmlException)
        {
            // Malformed XML reaches the caller unchanged, whether LoadXml or the reader finds it.
            throw;
        }

        return _builder.ToString();
    }

    private string AddForeach(string raw)
    {
        _doc = new XmlDocument();
        _doc.LoadXml(raw);
        var root = _doc.DocumentElement;
        AddForeach(root);
        return _doc.GetIndentedXml();
    }

    private XmlReaderSettings CreateXmlReaderSettings()
    {
        return new XmlReaderSettings
        {
            IgnoreComments = false,
            IgnoreWhitespace = false,
            IgnoreProcessingInstructions = false,
        };
    }

    /// <summary>
    /// Visits nodes depth-first in document order, so bands met earlier get lower group numbers.
    /// </summary>
    private void AddForeach(XmlNode? node)
    {
        SetAttribute(node);

        foreach (XmlNode childNode in node.ChildNodes)
        {
            AddForeach(childNode);
        }
    }

    private void SetAttribute(XmlNode? node)
    {
        if (node.Attributes != null)
        {
            //sybase PowerBuilderではFusionXML Runtimeで使われる属性を設定できないため
            //独自で作った__pbbandを判定する
            var attribute =
                (XmlAttribute?)node.Attributes.GetNamedItem(LOOPATTR);
            if (attribute != null)
            {
                if (attribute.Value.Equals(GROUP, StringComparison.OrdinalIgnoreCase)
                    || attribute.Value.Equals(DETAIL, StringComparison.OrdinalIgnoreCase))
                {
                    // Example: the first group band whose preceding siblings hold texts a and b
                    // puts @foreach(groupby("a,b") into group1){ on its parent and raises _count
                    // to 2; a later detail band with no preceding siblings gives its parent
                    // @foreach(group1 groupby("") into group2){ and itself @foreach(group2){.
                    if (_isGroupDw)
                    {
                        var expression = string.Empty;
                        if (_count == 1)
                        {
                            expression = "@foreach(groupby(\"" +
                                         GetGroupBy(node) +
                                         "\") into group" + _count + "){";
                        }
                        else
                        {
                            expression = "@foreach(group" +
                                         (_count - 1) + " groupby(\"" +
                                         GetGroupBy(node) +
                                         "\") into group" + _count + "){";
                        }

                        ((XmlElement)node.ParentNode).SetAttribute(ATTRIBUTE, expression);
                        _count += 1;

                        // A detail band also loops over the group just created; _count has already
                        // been raised, so _count - 1 is that group's number.
                        if (attribute.Value.Equals(DETAIL, StringComparison.OrdinalIgnoreCase))
                        {
                            ((XmlElement)node).SetAttribute(
                                ATTRIBUTE, "@foreach(group" + (_count - 1) + "){");
                        }
                    }
                    else
                    {
                        ((XmlElement)node).SetAttribute(ATTRIBUTE, @"@foreach{");
                    }
                }

                ((XmlElement)node).RemoveAttribute(LOOPATTR);
            }
        }
    }

    private string GetGroupBy(XmlNode? node)
    {
        var prevNode = node.PreviousSibling;

        var sort = new StringBuilder(string.Empty);
        // Walks backwards and inserts each text at the front, so keys come out in document order,
        // each preceded by a comma.
        for (; prevNode != null; prevNode = prevNode.PreviousSibling)
        {
            sort.Insert(0, "," + prevNode.InnerText);
        }

        // Drops the leading comma; with no preceding siblings the builder is empty and an empty
        // string is returned.
        return sort.Length <= 1 ? sort.ToString() : sort.ToString(1, sort.Length - 1);
    }

    /// <summary>
    /// Returns the local name of the node's last following sibling, or its own name when it has
    /// none; the loop opened at this element closes after that sibling's end tag at the same depth.
    /// </summary>
    private string GetLocalName(XmlNode? node)
    {
        var name = node.LocalName;
        for (var sib = node.NextSibling; sib != null; sib = sib.NextSibling)
        {
            name = sib.LocalName;
        }

        return name;
    }

    private void WriteElement()
    {
        // The reader visits elements in the same document order as _doc, so the n-th element read
        // is the n-th element of the document.
        var node = _doc.GetElementsByTagName("*")[_elementIndex++];
        if (node.Attributes.Count > 0)
        {
            var attribute = (XmlAttribute?)node.Attributes.GetNamedItem(ATTRIBUTE);
            if (attribute != null)
            {
                // Records where the loop ends; WriteEndElement checks this key against each end
                // tag's name and depth.
                _loopEmnts.Add(GetLocalName(node) + "[" + _reader.Depth + "]");
                // A header such as @foreach(group1){ splits into the header and an empty rest, so
                // the header goes on its own line and the brace on the next, indented two spaces
                // per depth; a header with any other number of braces is written as it stands.
                var values = attribute.Value.Split('{');
                if (values.Length == 2)
                {
                    _builder.AppendLine(values[0]);
                    _builder.AppendLine(GetSpace() + "{");
                    _builder.Append(GetSpace() + values[1]);
                }
                else
                {
                    _builder.Append(attribute.Value);
                }
            }
        }

        _builder.Append("<" + _reader.LocalName);
        // Read before moving to the attributes, because IsEmptyElement is false once the reader is
        // on an attribute.
        var isEmptyElement = _reader.IsEmptyElement;

        if (_reader.HasAttributes)
        {
            //__foreachはdw.netで使用しない属性のため、除外する
            while (_reader.MoveToNextAttribute())
            {
                if (!_reader.LocalName.Equals(ATTRIBUTE, StringComparison.OrdinalIgnoreCase))
                {
                    // While the reader is on an attribute, its Value is the attribute value, which
                    // FormatDefault turns into an expression.
                    _builder.Append(" " + _reader.LocalName + "=\"" + GetAttributeExpr() + "\"");
                }
            }
        }

        if (isEmptyElement)
        {
            _builder.Append("/>");
        }
        else
        {
            _builder.Append(">");
        }
    }

    private string GetExpression()
    {
        var text = string.Empty;

        // Text naming a report of composite metadata becomes a partial, and any other text becomes
        // an expression.
        if (IsReport())
        {
            text = "@partial(" + _reader.Value + ")";
        }
        else
        {
            text = "@(" + FormatDefault() + ")";
        }

        return text;
    }

    private string FormatDefault()
    {
        var value = _reader.Value;
        // A tab-separated pair such as x\tdefault becomes default ?? x; a tab with any other
        // number of non-empty parts leaves the value unchanged.
        if (value.IndexOf('\t') > -1)
        {
            var values = value.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length == 2)
            {
                value = values[1] + " ?? " + values[0];
            }
        }
        else if (_reader.NodeType == XmlNodeType.CDATA)
        {
            // CDATA without a tab becomes ?? followed by its text.
            value = " ?? " + value;
        }

        return value;
    }

    private bool IsReport()
    {
        var result = false;
        if (_isCompositeDw)
        {
            // Report names are matched to the text without regard to case.
            if (_reports.FirstOrDefault(r => r.Name.Equals(_reader.Value, StringComparison.OrdinalIgnoreCase))
                != null)
            {
                result = true;
            }
        }

        return result;
    }

    private string GetAttributeExpr()
    {
        return "@(" + FormatDefault() + ")";
    }

    private void WriteEndElement()
    {
        _builder.Append("</" + _reader.LocalName + ">");
        // Closes the loop recorded by WriteElement once an end tag with the recorded name appears
        // at the recorded depth.
        if (_loopEmnts.Contains(_reader.LocalName + "[" + _reader.Depth + "]"))
        {
            _builder.Append(Environment.NewLine + GetSpace() + "}");
        }
    }

    private void WriteXmlDeclaration()
    {
        // Takes the declaration text from _doc's first node rather than from the reader.
        _builder.Append("<?xml " + _doc.FirstChild.InnerText + "?>");
    }

    private string GetSpace()
    {
        var space = "";
        // Two spaces per depth level, the same indentation used for the loop brace.
        for (var i = 0; i < _reader.Depth * 2; i++)
        {
            space += " ";
        }

        return space;
    }

    #endregion
}
