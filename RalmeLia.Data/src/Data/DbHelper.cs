/*
 * Maps a CLR type to the ADO.NET DbType used for a command parameter by walking a fixed chain of
 * exact type comparisons and falling back to DbType.Object.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Reflection.Emit;

namespace RalmeLia.Data;

public class DbHelper
{
    /// <summary>
    /// 根据Type类型获取DbType类型
    /// </summary>
    /// <param name="parameterType">参数类型</param>
    public static DbType GetDbType(Type parameterType)
    {
        // Comparisons are by exact type, so nullable types, enums and derived types match no
        // branch; for example typeof(int?) is not typeof(int) and ends up as DbType.Object.
        if (parameterType == typeof(string))
        {
            return DbType.String;
        }

        if (parameterType == typeof(long))
        {
            return DbType.Int64;
        }

        if (parameterType == typeof(int))
        {
            return DbType.Int32;
        }

        if (parameterType == typeof(short))
        {
            return DbType.Int16;
        }

        if (parameterType == typeof(sbyte))
        {
            return DbType.SByte;
        }

        if (parameterType == typeof(ulong))
        {
            return DbType.UInt64;
        }

        if (parameterType == typeof(uint))
        {
            return DbType.UInt32;
        }

        if (parameterType == typeof(ushort))
        {
            return DbType.UInt16;
        }

        if (parameterType == typeof(byte))
        {
            return DbType.Byte;
        }

        if (parameterType == typeof(decimal))
        {
            return DbType.Decimal;
        }

        if (parameterType == typeof(double))
        {
            return DbType.Double;
        }

        if (parameterType == typeof(float))
        {
            return DbType.Single;
        }

        if (parameterType == typeof(bool))
        {
            return DbType.Boolean;
        }

        // DateTimeOffset has no branch of its own, so it falls through to DbType.Object.
        if (parameterType == typeof(DateTime))
        {
            return DbType.DateTime;
        }

        if (parameterType == typeof(TimeSpan))
        {
            return DbType.Time;
        }

        if (parameterType == typeof(byte[]))
        {
            return DbType.Binary;
        }

        // Any type not listed, such as char or Guid, and a null parameterType all reach this
        // fallback without throwing.
        return DbType.Object;
    }
}
