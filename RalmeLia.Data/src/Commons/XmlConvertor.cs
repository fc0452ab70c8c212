/*
 * Converts objects to and from XML text with XmlSerializer, and reads or writes that text as
 * UTF-16 files. Deserialization encodes the string as UTF-16 bytes and hands the stream to the
 * serializer. The file helpers pass through the string methods, using Encoding.Unicode on both
 * read and write.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RalmeLia.Commons;

public class XmlConvertor
{
    public static object Deserialize(string value, Type type)
    {
        object result;
        XmlSerializer xmlSerializer = new XmlSerializer(type);
        // The string is turned back into UTF-16 bytes, matching the encoding the file helpers use
        // and the utf-16 declaration that Serialize writes into its output.
        using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(value)))
        {
            result = xmlSerializer.Deserialize(stream);
        }
        return result;
    }

    public static T? Deserialize<T>(string value)
    {
        T result = default;
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(value)))
        {
            result = (T)xmlSerializer.Deserialize(stream);
        }
        return result;
    }

    public static T? DeserializeFromFile<T>(string xmlPath)
    {
        var xmlString = File.ReadAllText(xmlPath, Encoding.Unicode);
        return Deserialize<T>(xmlString);
    }

    public static string Serialize<T>(T value)
    {
        StringBuilder sb = new StringBuilder();
        // The serializer is built from the runtime type rather than T, so a derived instance
        // serializes with all its members. A null value fails here because GetType is called on
        // it.
        XmlSerializer xmlSerializer = new XmlSerializer(value.GetType());

        using (XmlWriter xw = XmlWriter.Create(sb))
        {
            xmlSerializer.Serialize(xw, value);
            xw.Flush();
        }
        // シリアル化したXMLを文字列で返す
        return sb.ToString();
    }

    public static void SerializeToFile<T>(T value, string path)
    {
        var xmlString = Serialize<T>(value);
        File.WriteAllText(path, xmlString, Encoding.Unicode);
    }
}
