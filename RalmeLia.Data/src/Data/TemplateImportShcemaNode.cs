/*
 * Target column for an imported value: the property name to set and the type the raw value is
 * converted to.
 */
using System;

namespace RalmeLia.Data
{
    internal class TemplateImportShcemaNode
    {
        public TemplateImportShcemaNode(string columnName, Type columnType)
        {
            this.ColumnName = columnName;
            this.ColumnType = columnType;
        }

        public string ColumnName { get; }
        public Type ColumnType { get; }
    }
}
