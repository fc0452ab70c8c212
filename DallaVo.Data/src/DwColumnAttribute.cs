/*
 * Column attribute built on SqlColumnAttribute. Its Column, ColumnAlias and TableAlias overrides
 * return the base values with one layer of quoting removed, while the internal Dw* properties keep
 * the constructor arguments exactly as written. Validation and ValidationMsg are read by
 * DwPropertyAttributeInfo when it parses the property.
 */
using System;
using RalmeLia.Data;

namespace DallaVo.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DwColumnAttribute : SqlColumnAttribute
    {
        public DwColumnAttribute(string column) : base(column)
        {
            DwColumn = column;
        }

        /// <summary>
        /// With this form DwColumn holds the field name, DwTableAlias the alias, and DwColumnAlias
        /// stays null.
        /// </summary>
        public DwColumnAttribute(string tableAlias, string fieldName) : base(tableAlias, fieldName)
        {
            DwColumn = fieldName;
            DwTableAlias = tableAlias;
        }

        public DwColumnAttribute(string tableAlias, string column, string columnAlias) 
            : base(tableAlias, column, columnAlias)
        {
            DwColumn = column;
            DwTableAlias = tableAlias;
            DwColumnAlias = columnAlias;
        }

        public string Validation { get; set; }
        
        public string ValidationMsg { get; set; }

        public override string Column => TrimEscapeCharacter(base.Column);

        public override string ColumnAlias
        {
            get => TrimEscapeCharacter(base.ColumnAlias);
            set => base.ColumnAlias = value;
        }

        public override string TableAlias => TrimEscapeCharacter(base.TableAlias);

        internal string DwTableAlias { get; }
        
        internal string DwColumn { get; set; }
        
        internal string DwColumnAlias { get; set; }

        /// <summary>
        /// Writes through the inherited setter; reads still pass through the trimming getter, and
        /// DwColumn keeps its constructor value.
        /// </summary>
        internal void SetColumn(string column)
        {
            Column = column;
        }

        /// <summary>
        /// Trims whitespace, then removes a matching pair of quote characters: "[Name]" and
        /// "`Name`" become Name. Null, empty and whitespace-only input comes back unchanged, and an
        /// unbalanced name such as "[Name" comes back only trimmed.
        /// </summary>
        private string TrimEscapeCharacter(string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                name = name.Trim();
                if (name.StartsWith("\"") && name.EndsWith("\""))
                {
                    // Trim('"') removes every leading and trailing double quote, so a name wrapped
                    // in two pairs of quotes loses both pairs.
                    return name.Trim('"');
                }
                
                if ((name.StartsWith("[") && name.EndsWith("]")) || (name.StartsWith("`") && name.EndsWith("`")))
                {
                    // Exactly one character is cut from each end here, unlike the double-quote
                    // case above.
                    name = name.Substring(1);
                    name = name.Remove(name.Length - 1);
                }
            }

            return name;
        }
    }
}
