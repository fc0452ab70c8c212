/*
 * Wraps a JValueReader around one value from the Utf8Json node reader. A number handed over as
 * UTF-8 bytes is decoded to text first and Value is fixed to the double the inner reader parses
 * from it; for every other value, Value is whatever the inner reader reports. ToBoolean converts
 * Value with ValueConvert, and the other conversions and ToString are passed to the inner reader.
 */
using System.Text;

namespace RalmeLia.Data
{
    internal class UTF8ValueReader : IValueReader
    {
        private readonly IValueReader _valueReader;

        public UTF8ValueReader(string name, object value, Utf8Json.JsonToken jsonToken)
        {
            if (jsonToken == Utf8Json.JsonToken.Number)
            {
                // Only a Number token with a byte[] payload takes this path, e.g. the bytes of 3.5
                // become the text "3.5" and Value 3.5 as a double.
                if (value is byte[] numValue)
                {
                    value = Encoding.UTF8.GetString(numValue);
                    _valueReader = new JValueReader(name, value);
                    Value = _valueReader.ToDouble();
                    return;
                }
            }
            _valueReader = new JValueReader(name, value);
            Value = _valueReader.Value;
        }

        public string Name => _valueReader.Name;

        public object Value { get; }
        
        /// <summary>
        /// 将原始数据转换为Boolean?值
        /// </summary>
        /// <returns></returns>
        public bool? ToBoolean()
        {
            // Reads Value, which for a byte-array number is the parsed double, not the text.
            return ValueConvert.Convert<bool?>(Value);
        }
        /// <summary>
        /// 将原始数据转换为DateTime?值
        /// </summary>
        /// <returns></returns>
        public DateTime? ToDateTime()
        {
            return _valueReader.ToDateTime();
        }
        /// <summary>
        /// 将原始数据转换为Decimal?值
        /// </summary>
        /// <returns></returns>
        public decimal? ToDecimal()
        {
            return _valueReader.ToDecimal();
        }
        /// <summary>
        /// 将原始数据转换为Double?值
        /// </summary>
        /// <returns></returns>
        public double? ToDouble()
        {
            return _valueReader.ToDouble();
        }
        /// <summary>
        /// 将原始数据转换为Int32?值
        /// </summary>
        /// <returns></returns>
        public int? ToInt32()
        {
            return _valueReader.ToInt32();
        }
        /// <summary>
        /// 输出字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _valueReader.ToString();
        }
    }
}
