/*
 * Maps a PBType to the CLR type that holds its values. Value types map to their nullable forms so
 * missing values can be null, and isArray selects the array form of the same element type. Types
 * with no matching case fall back to object.
 */
using System;
using System.Reflection.Metadata;

namespace DallaVo.Data.AspNetCore
{
    internal static class TypeUtil
    {
        public static Type ToCSharpType(PBType type, bool isArray)
        {
            Type csharpType;

            switch (type)
            {
                // Number and Double both map to double.
                case PBType.Number:
                    csharpType = isArray ? typeof(double?[]) : typeof(double?);
                    break;
                case PBType.Bool:
                    csharpType = isArray ? typeof(Boolean?[]) : typeof(Boolean?);
                    break;
                // Int maps to the 16-bit short and Long to the 32-bit int.
                case PBType.Int:
                    csharpType = isArray ? typeof(short?[]) : typeof(short?);
                    break;
                case PBType.Long:
                    csharpType = isArray ? typeof(int?[]) : typeof(int?);
                    break;
                case PBType.Decimal:
                    csharpType = isArray ? typeof(decimal?[]) : typeof(decimal?);
                    break;
                case PBType.Time:
                    csharpType = isArray ? typeof(TimeSpan?[]) : typeof(TimeSpan?);
                    break;
                // Date and DateTime both map to DateTime, so the time part is not separated out by
                // type.
                case PBType.Date:
                    csharpType = isArray ? typeof(DateTime?[]) : typeof(DateTime?);
                    break;
                case PBType.DateTime:
                    csharpType = isArray ? typeof(DateTime?[]) : typeof(DateTime?);
                    break;
                case PBType.String:
                    csharpType = isArray ? typeof(string[]) : typeof(string);
                    break;
                // Real and Float both map to float.
                case PBType.Real:
                    csharpType = isArray ? typeof(float?[]) : typeof(float?);
                    break;
                case PBType.Byte:
                    csharpType = isArray ? typeof(byte?[]) : typeof(byte?);
                    break;
                case PBType.Char:
                    csharpType = isArray ? typeof(char?[]) : typeof(char?);
                    break;
                case PBType.Float:
                    csharpType = isArray ? typeof(float?[]) : typeof(float?);
                    break;
                case PBType.Double:
                    csharpType = isArray ? typeof(double?[]) : typeof(double?);
                    break;
                // Uint maps to the signed int and Ulong to the signed long.
                case PBType.Uint:
                    csharpType = isArray ? typeof(int?[]) : typeof(int?);
                    break;
                case PBType.Ulong:
                    csharpType = isArray ? typeof(long?[]) : typeof(long?);
                    break;
                case PBType.Blob:
                    // Blob always maps to byte[], whatever isArray says.
                    csharpType = typeof(byte[]);
                    break;
                case PBType.LongLong:
                    csharpType = isArray ? typeof(long?[]) : typeof(long?);
                    break;
                case PBType.Handle:
                    // Handle ignores isArray and always maps to the single Handle type.
                    csharpType = typeof(Handle);
                    break;
                case PBType.Timestamp:
                    // Timestamp is carried as raw bytes and ignores isArray.
                    csharpType = typeof(byte[]);
                    break;
                default:
                    // Any PBType without a case here maps to object.
                    csharpType = typeof(object);
                    break;
            }

            return csharpType;
        }
    }
}
