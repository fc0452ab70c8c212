/*
 * A ColumnElement for SET assignments: with no alias the element name is the column name, and the
 * value carries its SqlRightType.
 */
using System;

namespace RalmeLia.Data
{
    class SetColumnElement : ColumnElement
    {
        public SetColumnElement(string columnName, object value, SqlRightType valueType)
            : base(columnName, null, value, valueType)
        {
        }

        public override SqlElementType ElementType => SqlElementType.SetColumn;

        public override SqlElement Clone()
        {
            var obj = this.Value;
            if (obj is SqlStatement v)
            {
                obj = v.Clone();
            }
            // Works like ColumnElement's Clone but keeps this subtype.
            return new SetColumnElement(this.ColumnName, obj, this.ValueType);
        }
    }
}
