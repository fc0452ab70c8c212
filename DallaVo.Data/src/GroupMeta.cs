using RalmeLia.Data;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents the group meta information.
    /// </summary>
    public class GroupMeta : DwElement<IGroupMeta>, IGroupMeta
    {
        private IExpressionable<string> _sort;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupMeta"/> class.
        /// </summary>
        /// <param name="level">The group level.</param>
        /// <example>
        ///   The following example demonstrates how to use the <see cref="GroupMeta"/> class.
        ///   <code>
        ///    var dw = new DataWindow();
        ///    dw.Group = new GroupMeta(1);
        ///    dw.Group.AddGroupBy("CUSTOMER_CODE");
        ///    </code>
        /// </example>
        public GroupMeta(short level) : base(new DwExpressionManager())
        {
            Level = level;
            // Starts empty so AddGroupBy can append without a null check.
            By = new List<IExpressionable<object>>();
        }

        /// <summary>
        /// Gets or sets the group level.
        /// </summary>
        public short Level { get; set; }

        /// <summary>
        /// Gets or sets the group by expression.
        /// </summary>
        public List<IExpressionable<object>> By { get; set; }

        /// <summary>
        /// Gets or sets the sort expression.
        /// </summary>
        public IExpressionable<string> Sort
        {
            get
            {
                // The sort expression is created on first read, so a clone or any reader always
                // gets a non-null value unless null was set explicitly.
                if (_sort == null)
                {
                    _sort = CreateSortExpression();
                }

                return _sort;
            }
            set => _sort = value;
        }

        /// <summary>
        /// Gets the node type.
        /// </summary>
        public DwNodeType Node => DwNodeType.Group;

        internal override IGroupMeta Clone(IDwExpressionManager exprManager)
        {
            // Every group-by and sort expression is cloned against the given manager so the copy
            // never shares expressions with the source.
            return new GroupMeta(Level)
            {
                ExprManager = exprManager,
                Name = Name,
                By = By.Select(m => m.Clone(exprManager)).ToList(),
                Sort = Sort.Clone(exprManager),
            };
        }

        /// <summary>
        /// Adds a group by expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        public void AddGroupBy(string expression)
        {
            // The expression is created through this element's current manager; after the group
            // joins a list, that is the list's shared manager.
            By.Add(CreateExpression<object>(expression));
        }
    }
}
