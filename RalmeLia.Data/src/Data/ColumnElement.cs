/*
 * Holds one column reference: a possibly dotted name split into schema, table and column, an
 * alias, and an optional value whose kind SqlRightType records. The element name is the alias when
 * one is given, otherwise the name exactly as passed.
 */
using System;

namespace RalmeLia.Data
{
    class ColumnElement : SqlElement
    {
        public ColumnElement(string columnName, string alias)
            : this(columnName, alias, null, SqlRightType.Clause)
        {
        }

        public ColumnElement(SqlBuildStatement statement, string alias)
            : this(null, alias, statement, SqlRightType.Statement)
        {
        }

        public ColumnElement(string columnName, string alias, object value, SqlRightType valueType)
            : base(string.IsNullOrWhiteSpace(alias) ? columnName : alias)
        {
            // Splitting happens only when a dot comes after the first character. Example:
            // "db.dbo.Users.Name" gives ColumnName "Name", Table "Users" and Schema "db.dbo";
            // "Users.Name" leaves Schema null.
            if (columnName != null && columnName.IndexOf('.') > 0)
            {
                var sp = columnName.Split('.');
                this.ColumnName = sp[sp.Length - 1];
                this.Table = sp[sp.Length - 2];
                if (sp.Length > 2)
                {
                    var schema = string.Empty;
                    for (var i = 0; i < sp.Length - 2; i++)
                    {
                        schema = string.IsNullOrWhiteSpace(schema) ? sp[i] : schema + "." + sp[i];
                    }
                    this.Schema = schema;
                }
            }
            else
            {
                this.ColumnName = columnName;
            }
            this.Alias = alias;
            this.Value = value;
            this.ValueType = valueType;
        }

        public override SqlElementType ElementType => SqlElementType.Column;

        public string Schema { get; private set; }

        public string Table { get; private set; }

        public string ColumnName { get; private set; }

        public string Alias { get; private set; }

        public object Value { get; private set; }

        public SqlRightType ValueType { get; private set; }

        /// <summary>
        /// A SqlStatement value is cloned so the copy owns it; any other value is shared. Table is
        /// restored in the initializer because the ColumnName passed on is already unqualified.
        /// </summary>
        public override SqlElement Clone()
        {
            var obj = this.Value;
            if (obj is SqlStatement v)
            {
                obj = v.Clone();
            }
            return new ColumnElement(this.ColumnName, this.Alias, obj, this.ValueType) { Table = this.Table };
        }
    }
}
