using System.Collections.Generic;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents the InkPicture <see cref="IReadOnlyDwoElement"/> meta information.
    /// </summary>
    /// <seealso cref="DwElement{T}" />
    /// <seealso cref="IInkPictureMeta" />
    /// <seealso cref="IReadOnlyDwoElement" />
    internal class InkPictureMeta : DwElement<IInkPictureMeta>, IInkPictureMeta
    {
        /// <summary>
        /// Each ink picture starts with its own expression manager until a list merges it into a
        /// shared one.
        /// </summary>
        public InkPictureMeta() : base(new DwExpressionManager())
        {
        }

        /// <summary>
        /// Gets the node type.
        /// </summary>
        public DwNodeType Node => DwNodeType.InkPic;

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string Table { get; set; }

        /// <summary>
        /// Gets or sets the key clause.
        /// </summary>
        public string KeyClause { get; set; }

        /// <summary>
        /// Gets or sets the target column name.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets the backimage file.
        /// </summary>
        public string BackImage { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        internal IReadOnlyList<string> Parameters { get; set; }

        /// <summary>
        /// Clones the <see cref="IInkPictureMeta" />.
        /// </summary>
        /// <param name="exprManager">The expression manager.</param>
        /// <returns></returns>
        internal override IInkPictureMeta Clone(IDwExpressionManager exprManager)
        {
            // The clone keeps this instance's own expression manager, not the one passed in, and
            // shares the same Parameters list instance.
            return new InkPictureMeta
            {
                BackImage = BackImage,
                ExprManager = ExprManager,
                KeyClause = KeyClause,
                Name = Name,
                Table = Table,
                Column = Column,
                Parameters = Parameters,
            };
        }
    }
}
