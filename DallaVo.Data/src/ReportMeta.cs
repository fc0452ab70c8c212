using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Represents the report <see cref="IReadOnlyDwoElement"/> meta information.
    /// </summary>
    /// <seealso cref="DwElement{T}" />
    /// <seealso cref="IReportMeta" />
    /// <seealso cref="IReadOnlyDwoElement" />
    public class ReportMeta : DwElement<IReportMeta>, IReportMeta
    {
        private List<string> _nestArguments;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportMeta"/> class.
        /// </summary>
        /// <example>
        ///   The following example demonstrates how to use the <see cref="ReportMeta" />.
        ///   <code>
        ///    var print = new ReportMeta();
        ///    print.DataObject = "d_customer";
        ///    print.Name = "r_customer";
        ///    print.AddArgument("ls_prefix");
        ///    </code>
        /// </example>
        /// <example>
        ///   The following example demonstrates how to use the <see cref="ReportMeta" />.
        ///   <code>
        ///    DataWindow dw = new DataWindow();
        ///    dw.DataObject = "d_customer";
        ///    dw.Prints.Add(new ReportMeta
        ///    {
        ///    	DataObject = "d_customer",
        ///    	Name = "r_customer_blank",
        ///    });
        ///    dw.Prints.Add(new ReportMeta
        ///    {
        ///    	DataObject = "d_customer",
        ///    	Name = "r_customer_prefix",
        ///    	Nest_Arguments = new List&lt;string&gt; { "ls_prefix" }
        ///    });
        ///    dw.Retrieve()
        ///    return View(dw);
        ///    </code>
        /// </example>
        public ReportMeta() : base(new DwExpressionManager())
        {
            // Starts empty so AddArgument can append without a null check.
            _nestArguments = new List<string>();
        }

        /// <summary>
        /// Gets or sets the meta-data name of target <see cref="IDataWindow"/>.
        /// </summary>
        /// <value>
        /// The meta-data name of target <see cref="IDataWindow"/>.
        /// </value>
        public string DataObject { get; set; }

        /// <summary>
        /// Gets the report argument collection.
        /// </summary>
        /// <value>
        /// The report argument collection.
        /// </value>
        public IReadOnlyList<string> Nest_Arguments => _nestArguments;

        /// <summary>
        /// Gets the node type
        /// </summary>
        public DwNodeType Node => DwNodeType.Report;

        /// <summary>
        /// Adds the report argument.
        /// </summary>
        /// <param name="name">The argument name.</param>
        public void AddArgument(string name)
        {
            _nestArguments.Add(name);
        }

        /// <summary>
        /// Clones this <see cref="IReportMeta"/>
        /// </summary>
        /// <param name="exprManager">The expression manager.</param>
        /// <returns>The cloned report meta-data.</returns>
        internal override IReportMeta Clone(IDwExpressionManager exprManager)
        {
            // Arguments are copied into a new list so adding to the clone does not change the
            // source; a null list stays null.
            return new ReportMeta
            {
                Name = Name,
                ExprManager = exprManager,
                DataObject = DataObject,
                _nestArguments = Nest_Arguments?.ToList()
            };
        }
    }
}
