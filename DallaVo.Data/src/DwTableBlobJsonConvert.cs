/*
 * Maps blob members to and from DwBlobConvert's byte format. On write, a string is first UTF-8
 * encoded to bytes, and those bytes are then passed to ToDwByteArray. On read, the token's text
 * goes to the string overload of ToDwByteArray.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace DallaVo.Data
{
    internal class DwTableBlobJsonConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(byte[]) || objectType == typeof(string))
            {
                return true;
            }

            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return DwBlobConvert.ToDwByteArray(reader.Value.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var val = value;
            if (val is string str)
            {
                val = Encoding.UTF8.GetBytes(str);
            }

            if (val is byte[] bytes)
            {
                val = DwBlobConvert.ToDwByteArray(bytes);
            }

            // A value that is neither a string nor a byte array is written unchanged.
            writer.WriteValue(val);
        }
    }
}
