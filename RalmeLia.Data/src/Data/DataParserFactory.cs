/*
 * Picks the parser class that matches a DataFormat; Json and Xml are the only supported formats,
 * and any other value throws NotSupportedException carrying the format's name. Each call builds a
 * new parser instance. The generic unpacker overload fixes the target type at compile time, while
 * the Type overload serves callers that know the type only at run time.
 */
using System;

namespace RalmeLia.Data
{
    internal class DataParserFactory
    {
        public static IDataPackerParser GetDataPackerParser(DataFormat format)
        {
            switch (format)
            {
                case DataFormat.Json:
                    return new JsonPackerParser();
                case DataFormat.Xml:
                    return new XmlPackerParser();
                default:
                    throw new NotSupportedException(format.ToString());
            }
        }

        public static IDataUnpackerParser<T> GetUnpackerParser<T>(DataFormat format)
        {
            switch (format)
            {
                case DataFormat.Json:
                    return new JsonUnPackerParser<T>();
                case DataFormat.Xml:
                    return new XmlUnPackerParser<T>();
                default:
                    throw new NotSupportedException(format.ToString());
            }
        }

        public static IDataUnpackerParser GetUnpackerParser(Type dataType, DataFormat format)
        {
            switch (format)
            {
                case DataFormat.Json:
                    return new JsonUnPackerParser(dataType);
                case DataFormat.Xml:
                    return new XmlUnPackerParser(dataType);
                default:
                    throw new NotSupportedException(format.ToString());
            }
        }
    }
}
