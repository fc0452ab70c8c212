using Newtonsoft.Json;
using System;

namespace DallaVo.Data
{
    /// <summary>
    /// Writes an ink picture as the packed bytes of its data and back image (base64 in JSON) and
    /// reads it back from that text.
    /// </summary>
    internal class DwInkPictureJsonConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(InkPicture) || objectType == typeof(InkPicture?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(InkPicture) ? default(InkPicture) : null;
            }

            return DwBlobConvert.ToInkPicture(reader.Value.ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is InkPicture inkPicture)
            {
                writer.WriteValue(DwBlobConvert.ToDwByteArray(inkPicture));
                return;
            }

            writer.WriteValue(value);
        }
    }
}
