/*
 * Adapts a Utf8Json JsonReader to IValueNodeReader for a single named JSON property. The callback
 * is invoked once in the constructor and is not kept, so later reads trigger nothing. Each typed
 * read first lets ReadIsNull consume a JSON null and return null. Otherwise it reads the value
 * with the matching Utf8Json call.
 */
using System;
using Utf8Json;

namespace RalmeLia.Data
{
    internal class UTF8JValueNodeReader : IValueNodeReader
    {
        public UTF8JValueNodeReader(string name, JsonReader reader, Action afterReadAction)
        {
            Name = name;
            Reader = reader;
            // Runs at construction time, before any value is read.
            afterReadAction();
        }

        /// <summary>
        ///     获取Json节点属性名称。
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     获取用来读取属性节点的reader。
        /// </summary>
        private JsonReader Reader { get; }

        public object ReadValue()
        {
            return GetValue();
        }

        /// <summary>
        /// A JSON null yields null and is consumed, so the reader moves past the null token.
        /// </summary>
        public string ReadAsString()
        {
            string value = null;
            if (!Reader.ReadIsNull()) value = Reader.ReadString();
            return value;
        }

        public int? ReadAsInt32()
        {
            int? value = null;
            if (!Reader.ReadIsNull()) value = Reader.ReadInt32();
            return value;
        }

        public bool? ReadAsBoolean()
        {
            bool? value = null;
            if (!Reader.ReadIsNull()) value = Reader.ReadBoolean();
            return value;
        }

        public double? ReadAsDouble()
        {
            double? value = null;
            if (!Reader.ReadIsNull()) value = Reader.ReadDouble();
            return value;
        }

        public decimal? ReadAsDecimal()
        {
            decimal? value = null;
            // The value is read as a double and then converted, so it keeps only the precision a
            // double can hold.
            if (!Reader.ReadIsNull()) value = Convert.ToDecimal(Reader.ReadDouble());
            return value;
        }

        public DateTime? ReadAsDateTime()
        {
            DateTime? value = null;
            // The date comes from a JSON string parsed by Convert.ToDateTime, which uses the
            // current culture's formats.
            if (!Reader.ReadIsNull()) value = Convert.ToDateTime(Reader.ReadString());
            return value;
        }

        private object GetValue()
        {
            object value = null;
            // A number always comes back as a double. Token kinds not listed here, such as objects
            // or arrays, return null and are not consumed.
            switch (Reader.GetCurrentJsonToken())
            {
                case JsonToken.String:
                    value = Reader.ReadString();
                    break;
                case JsonToken.Number:
                    value = Reader.ReadDouble();
                    break;
                case JsonToken.True:
                case JsonToken.False:
                    value = Reader.ReadBoolean();
                    break;
                case JsonToken.Null:
                    // The null is consumed here, as in the typed reads.
                    Reader.ReadIsNull();
                    break;
            }

            return value;
        }
    }
}
