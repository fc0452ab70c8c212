/*
 * Small helpers that check number strings, convert numbers and lowercase JSON property names. The
 * checks are regex-based and accept more than plain numbers, as noted on each. ToLongValue decides
 * whether a double is whole by comparing text forms.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace PowerServer.Core
{
    /// <summary>
    /// 处理数字的工具类
    /// </summary>
    internal class NumberUtil
    {
        /// <summary>
        /// int转byte[]
        /// </summary>
        public static byte[] IntToBytes(int num)
        {
            // Uses the machine's byte order, so on little-endian hardware 1 becomes {1, 0, 0, 0}.
            return BitConverter.GetBytes(num);
        }

        /// <summary>
        /// 验证是否数字
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // Every part of the pattern is optional, so "", "+", "." and "-." also match; a null
            // value throws.
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        /// <summary>
        /// 判断字符串是否为Int类型
        /// </summary>
        public static bool IsInt(string value)
        {
            return Regex.IsMatch(value, @"^[+-]?\d*$");
        }

        /// <summary>
        /// 验证某字符串是否为小数
        /// </summary>
        public static bool IsDecimalNumber(string value)
        {
            // The whole group is optional, so "" matches. Otherwise a digit and a dot are
            // required: "-1." and "2.5" match, but "1", ".5" and "+1.5" do not.
            return Regex.IsMatch(value, @"^(-?\d+\.\d*)?$");
        }

        /// <summary>
        /// 将浮点型数字转换成Long类型
        /// </summary>
        /// <remarks>
        /// 用浮点型向整型赋值，将浮点型转换成整型后将直接截去末尾的小数，不会四舍五入
        /// 由于JS中通常不区分整型和浮点型，所有在生成的JSON对象中，如果某字符串属性的值如果没有小数点或者以.0为末尾，
        /// 在转换的时候将被转换成整型，会出现:使用某些值进行计算后出现浮点数的计算误差，导致值不一致。
        /// 再一种情况是超大浮点数和小数浮点数会自动变成科学计算方式，导致值不一致
        /// 所以对于整型和浮点型都存储在JSON部分的可能出现浮点型的地方都用字符串存储，然后再转换成正确的类型
        /// </remarks>
        public static (bool isLong, long longValue) ToLongValue(double value)
        {
            var truncated = (long)value;
            // 3.0 gives "3" on both sides and returns (true, 3). 3.5 truncates to 3, and "3"
            // differs from "3.5", so the result is (false, 0).
            if (truncated.ToString(CultureInfo.InvariantCulture)
                    .Equals(value.ToString(CultureInfo.InvariantCulture)))
            {
                return (true, truncated);
            }

            return (false, 0L);
        }
    }

    /// <summary>
    /// lowercase for json serialization
    /// </summary>
    internal class LowercaseContractResolver : JsonNamingPolicy
    {
        public override string ConvertName(string name)
        {
            // For example, "ErrorCode" is serialized as "errorcode".
            return name.ToLowerInvariant();
        }
    }
}
