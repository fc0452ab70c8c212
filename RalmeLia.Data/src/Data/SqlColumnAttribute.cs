/*
 * Maps a property to a SQL column, optionally qualified by a table alias and given a column alias.
 * Every constructor sets Order to -1, and Order, TypeName and ColumnAlias can also be set through
 * named arguments. PropertyAttributeInfo stores the attribute as SqlColumn and sets
 * SqlColumnDefined.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    /// <summary>
    /// 指定列的SQL代码
    /// 如：[SqlColum("OrderID")]，[SqlColum("p", "ProductID")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SqlColumnAttribute : Attribute, ISqlColumn
    {
        /// <summary>
        /// 指定列的SQL代码
        /// 示例：[SqlColumn("OrderID")]
        /// </summary>
        public SqlColumnAttribute(string column)
        {
            this.Column = column;
            // -1 remains the value unless Order is given as a named argument.
            this.Order = -1;

            // Validation runs after assignment, on the constructor argument.
            Check.NotEmpty(column, nameof(column));
        }

        /// <summary>
        /// 指定列的SQL代码
        /// 示例：[SqlColumn("p", "ProductID")]
        /// </summary>
        public SqlColumnAttribute(string tableAlias, string column)
        {
            // TableAlias has no setter, so only the two- and three-argument constructors can give
            // it a value.
            this.TableAlias = tableAlias;
            this.Column = column;
            this.Order = -1;

            Check.NotEmpty(tableAlias, nameof(tableAlias));
            Check.NotEmpty(column, nameof(column));
        }

        /// <summary>
        /// 指定列的SQL代码
        /// 示例：[SqlColumn("ProductID", columnAlias = "ProductID"]
        /// 示例：[SqlColumn("p", "ProductID", columnAlias = "ProductID"]
        /// </summary>
        public SqlColumnAttribute(string tableAlias, string column, string columnAlias)
        {
            this.TableAlias = tableAlias;
            this.Column = column;
            this.ColumnAlias = columnAlias;
            this.Order = -1;

            Check.NotEmpty(tableAlias, nameof(tableAlias));
            Check.NotEmpty(column, nameof(column));
            Check.NotEmpty(columnAlias, nameof(columnAlias));
        }

        public virtual string TableAlias { get; }

        /// <summary>
        /// Protected setter: only a derived attribute can replace the column after construction.
        /// </summary>
        public virtual string Column { get; protected set; }

        public virtual string ColumnAlias { get; set; }

        /// <summary>
        /// A whitespace-only alias counts as undefined, the same as null.
        /// </summary>
        public bool TableAliasDefined => !string.IsNullOrWhiteSpace(TableAlias);

        public bool ColumnAliasDefined => !string.IsNullOrWhiteSpace(ColumnAlias);

        public int Order { get; set; }

        public string TypeName { get; set; }

        public bool TypeNameDefined => !string.IsNullOrWhiteSpace(TypeName);

    }


}
