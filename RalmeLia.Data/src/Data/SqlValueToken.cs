/*
 * Token carrying a raw value over empty base text. ClrType records the value's runtime type at
 * construction and stays null when the value is null.
 */
using System;

namespace RalmeLia.Data
{
    internal class SqlValueToken : SqlToken
    {
        public SqlValueToken(object value) : base("")
        {
            Value = value;
            if (value != null)
            {
                ClrType = value.GetType();
            }
        }
        public object Value { get; set; }

        public Type ClrType { get; set; }

        public string Text { get; set; }

        public override SqlTokenType Type { get { return SqlTokenType.Value; } }
    }
}
