/*
 * Copies a parsed System.Text.Json JsonElement into an INodeWriter, recursing through objects and
 * arrays. Each member is written under its property name. Array elements are passed an empty name,
 * which JNodeWriter drops inside arrays. Numbers are written as the first .NET numeric type in a
 * fixed order that can hold them: narrow unsigned and signed integers, then decimal, float and
 * double.
 */
using System;
using System.Text;
using System.Text.Json;

namespace RalmeLia.Data
{
    internal static class SysJsonWriterHelper
    {
        public static void WriteJsonElement(INodeWriter writer, string propertyName, JsonElement element)
        {
            // Undefined, or any unknown kind, throws ArgumentOutOfRangeException.
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    WriteJsonObject(writer, propertyName, element);
                    break;
                case JsonValueKind.Array:
                    WriteJsonArray(writer, propertyName, element);
                    break;
                case JsonValueKind.String:
#pragma warning disable CS8604 // Possible null reference argument.
                    writer.WriteAsValue(propertyName).WriteValue(element.GetString());
#pragma warning restore CS8604 // Possible null reference argument.
                    break;
                case JsonValueKind.Number:
                    WriteJsonNumber(writer, propertyName, element);
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
#pragma warning disable CS8604 // Possible null reference argument.
                    writer.WriteAsValue(propertyName).WriteValue(element.GetBoolean());
#pragma warning restore CS8604 // Possible null reference argument.
                    break;
                case JsonValueKind.Null:
                    writer.WriteAsValue(propertyName).WriteNull();
                    break;
                case JsonValueKind.Undefined:
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void WriteJsonObject(INodeWriter writer, string propertyName, JsonElement element)
        {
            // Containers are opened and closed here so that every nested write lands between the
            // matching start and end calls.
            writer.WriteAsObject(propertyName);
            foreach (JsonProperty jsonProperty in element.EnumerateObject())
            {
                WriteJsonElement(writer, jsonProperty.Name, jsonProperty.Value);
            }
            writer.WriteEndObject();
        }


        private static void WriteJsonArray(INodeWriter writer, string propertyName, JsonElement element)
        {
            writer.WriteAsArray(propertyName);
            foreach (JsonElement jsonElement in element.EnumerateArray())
            {
                WriteJsonElement(writer, string.Empty, jsonElement);
            }
            writer.WriteEndArray();
        }

        private static void WriteJsonNumber(INodeWriter writer, string propertyName, JsonElement jsonProperty)
        {
            writer.WriteAsValue(propertyName);
            // Order matters because unsigned types are tried before signed ones. So 200 becomes a
            // byte, 300 a ushort, 70000 a uint, -1 an sbyte and -200 a short. Any non-integer
            // within decimal's range, such as 1.5, becomes a decimal.
            if (jsonProperty.TryGetSByte(out sbyte outSByte))
            {
                writer.WriteValue(outSByte);
                return;
            }

            if (jsonProperty.TryGetByte(out byte outByte))
            {
                writer.WriteValue(outByte);
                return;
            }

            if (jsonProperty.TryGetUInt16(out ushort outUInt16))
            {
                writer.WriteValue(outUInt16);
                return;
            }

            if (jsonProperty.TryGetUInt32(out uint outUInt32))
            {
                writer.WriteValue(outUInt32);
                return;
            }

            if (jsonProperty.TryGetUInt64(out ulong outUInt64))
            {
                writer.WriteValue(outUInt64);
                return;
            }

            if (jsonProperty.TryGetInt16(out short outInt16))
            {
                writer.WriteValue(outInt16);
                return;
            }

            if (jsonProperty.TryGetInt32(out int outInt32))
            {
                writer.WriteValue(outInt32);
                return;
            }

            if (jsonProperty.TryGetInt64(out long outInt64))
            {
                writer.WriteValue(outInt64);
                return;
            }

            if (jsonProperty.TryGetDecimal(out decimal outDecimal))
            {
                writer.WriteValue(outDecimal);
                return;
            }

            // A float is used only when widening it back to double gives exactly the parsed
            // double, so no precision is lost.
            if (jsonProperty.TryGetSingle(out float outSingle) && jsonProperty.TryGetDouble(out double outSingleCheck) && (double)outSingle == outSingleCheck)
            {
                writer.WriteValue(outSingle);
                return;
            }

            if (jsonProperty.TryGetDouble(out double outDouble))
            {
                writer.WriteValue(outDouble);
                return;
            }

            writer.WriteValue(jsonProperty.GetString());
        }
    }
}
