/*
 * Wraps XmlSerializer to pack values to XML and unpack them again. XmlPackerParser serializes a
 * value of a given type to indented XML with no declaration or namespace attributes. The unpacker
 * classes and XmlPackerParser.Convert all go through XmlDeserialize, which ignores comments,
 * whitespace and processing instructions. XmlKeyFormater renders a DataKey as text with the
 * separators passed to ToTextString.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RalmeLia.Data;

internal class  XmlKeyFormater : IDataKeyFormater
{
    public string Format(DataKey key)
    {
        return key.ToTextString(".","_","_");
    }
}

internal class  XmlPackerParser : IDataPackerParser
{
    public string Parse(object value, Type type)
    {
        string xml;
        var setting = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
        StringBuilder builder = new StringBuilder();
        using (XmlWriter writer = XmlWriter.Create(builder, setting))
        {
            var ns = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace keeps the serializer from adding its
            // default xsi and xsd declarations to the root element.
            ns.Add("", "");

            // The serializer is built for the given type on every call, so type is what decides
            // the root element and members, not value's runtime type.
            XmlSerializer xs = new XmlSerializer(type);
            xs.Serialize(writer, value, ns);
            xml = builder.ToString();
        }
        return xml;
    }

    /// <summary>
    /// 转换
    /// </summary>
    public T Convert<T>(string value)
    {
        return (T)XmlDeserialize.Deserialize(value, typeof(T));
    }
}

internal class XmlUnPackerParser<T> : IDataUnpackerParser<T>
{
    public T Parse(string value)
    {
        return (T)XmlDeserialize.Deserialize(value, typeof(T));
    }
}

internal class XmlUnPackerParser :IDataUnpackerParser,IDataUnpackerParser<object>
{
    private readonly Type _dataType;

    public XmlUnPackerParser(Type dataType)
    {
        _dataType = dataType;
    }
    public object Parse(string value)
    {
        // The target type is fixed at construction, for callers that know it only at run time.
        return XmlDeserialize.Deserialize(value, _dataType);
    }
}

internal class XmlDeserialize
{
    public static object Deserialize(string xml, Type dataType)
    {
        object result;
        var readerSetting = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, IgnoreProcessingInstructions = true };
        using (XmlReader reader = XmlReader.Create(new StringReader(xml), readerSetting))
        {
            XmlSerializer xs = new XmlSerializer(dataType);
            // XmlSerializer throws InvalidOperationException when the XML does not match dataType.
            result = xs.Deserialize(reader);
        }
        return result;
    }
}
