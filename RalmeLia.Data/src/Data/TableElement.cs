/*
 * Describes a table source in one of three forms, recorded in TableType: a named table with
 * optional schema, raw clause text, or a subquery statement. The element name is the alias when
 * given, else the table name or the name supplied.
 */
using System;

namespace RalmeLia.Data
{
    class TableElement : SqlElement
    {
        public TableElement(string schema, string table, string alias) : base(string.IsNullOrWhiteSpace(alias) ? table : alias)
        {
            // Splitting happens only when no schema is given: "dbo.Users" gives Schema "dbo" and
            // Table "Users".
            if (string.IsNullOrWhiteSpace(schema) && table.IndexOf('.') > 0)
            {
                var sp = table.Split('.');
                this.Table = sp[sp.Length - 1];
                this.Schema = sp[sp.Length - 2];
            }
            else
            {
                this.Table = table;
                this.Schema = schema;
            }
            this.Alias = alias;
            this.TableType = SqlTableType.TableName;
        }

        /// <summary>
        /// Passing "" as table makes the element name the alias; TableType is then changed from
        /// TableName to Statement.
        /// </summary>
        public TableElement(SqlBuildStatement statement, string alias) : this("", "", alias)
        {
            this.Statement = statement;
            this.TableType = SqlTableType.Statement;
        }

        public TableElement(string clause, string name) : base(name)
        {
            // The whole clause text is kept in Table, while Schema and Alias stay null.
            this.Table = clause;
            this.TableType = SqlTableType.Clause;
        }

        public override SqlElementType ElementType => SqlElementType.Table;

        public string Schema { get; protected set; }

        public string Table { get; protected set; }

        public string Alias { get; protected set; }

        public bool IsCross { get; internal set; }

        public SqlBuildStatement Statement { get; protected set; }

        public SqlTableType TableType { get; protected set; }

        public override SqlElement Clone()
        {
            // Every field is reassigned after construction and the statement is cloned, so the
            // copy keeps this element's TableType.
            var table = new TableElement(this.Table, this.ElementName)
            {
                Schema = this.Schema,
                Table = this.Table,
                Alias = this.Alias,
                IsCross = this.IsCross,
                TableType = this.TableType,
                Statement = this.Statement?.Clone()
            };
            return table;
        }
    }
}
