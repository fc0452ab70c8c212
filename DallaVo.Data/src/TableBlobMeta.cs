using System.Collections.Generic;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents the TableBlob meta-data with <see cref="IReadOnlyDwoElement"/>.
    /// </summary>
    /// <seealso cref="DwElement{T}" />
    /// <seealso cref="ITableBlobMeta" />
    /// <seealso cref="IReadOnlyDwoElement" />
    internal class TableBlobMeta : DwElement<ITableBlobMeta>, ITableBlobMeta
    {
        /// <summary>
        /// Starts with its own expression manager until a list merges it into a shared one.
        /// </summary>
        public TableBlobMeta() : base(new DwExpressionManager())
        {

        }

        /// <summary>
        /// Gets the node type.
        /// </summary>
        public DwNodeType Node => DwNodeType.TableBlob;

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// Gets or sets the key clause.
        /// </summary>
        public string KeyClause { get; set; }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        public DwFileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the target column name.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ITableBlobMeta"/> is within the main Sql text.
        /// </summary>
        internal bool IsMargeToMainSql { get; set;}

        /// <summary>
        /// Gets or sets the parameter collection.
        /// </summary>
        internal IReadOnlyList<string> Parameters { get; set; }

        /// <summary>
        /// Clones this <see cref="ITableBlobMeta" />.
        /// </summary>
        /// <param name="exprManager">The expression manager.</param>
        /// <returns>
        /// The cloned meta data.
        /// </returns>
        internal override ITableBlobMeta Clone(IDwExpressionManager exprManager)
        {
            // The parameter list instance is shared with the source, while the clone is bound to
            // the given manager. IsMargeToMainSql is not copied and starts as false.
            return new TableBlobMeta
            {
                Name = Name,
                ExprManager = exprManager,
                Table = Table,
                Column = Column,
                KeyClause = KeyClause,
                FileType = FileType,
                Parameters = Parameters
            };
        }
    }
}
