using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// The base table node
    /// </summary>
    public abstract class DwTableBase : DwElement<IDwTable>, IDwTable, IDwReadOnlyTable
    {
        /// <summary>
        /// const string column replacer
        /// </summary>
        public const string COLUMNSREPLACER = "@(_COLUMNS_PLACEHOLDER_) ";

        /// <summary>
        /// Initializes a new instance of the <see cref="DwTableBase"/> class.
        /// </summary>
        /// <param name="exprManager">Expression Manager.</param>
        internal DwTableBase(IDwExpressionManager exprManager) : base(exprManager) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DwTableBase"/> class.
        /// </summary>
        /// <param name="exprManager">Expression Manager.</param>
        /// <param name="modelBuilder">dw model builder.</param>
        internal DwTableBase(IDwExpressionManager exprManager, IDwModelBuilder modelBuilder) : base(exprManager)
        {
            // The model builder must be set before Init runs, since UpdateTable later relies on
            // it.
            this.ModelBuilder = modelBuilder;
            this.Init();
        }

        /// <summary>
        /// Gets or sets arguments.
        /// </summary>
        public IReadOnlyDictionary<string, Type> Arguments
        {
            get
            {
                // Returns a new dictionary on each read with only the types; the stored second
                // value is dropped, and null comes back if the arguments were never created.
                return _arguments?.ToDictionary(m=>m.Key, m=>m.Value.Key);
            }

            set
            {
                // A null value is ignored and keeps the current arguments. The new dictionary uses
                // the default comparer, so names become case-sensitive, unlike the one Init
                // creates.
                if (value != null) _arguments = value.ToDictionary(m => m.Key, m => new KeyValuePair<Type, string>(m.Value, string.Empty));
            }
        }

        /// <summary>
        /// Gets or sets columns.
        /// </summary>
        public IReadOnlyList<IDwColumn> Columns { get => _columns; set => _columns = value.ToList(); }

        /// <summary>
        /// Gets or sets update table.
        /// </summary>
        public string UpdateTable
        { 
            get { return _updateTable; }
            set
            {
                // A null old value is treated as empty so the comparison below never calls a
                // method on null.
                var oldValue = _updateTable ?? string.Empty;
                _updateTable = value;
                // Only a real change counts; changing "Emp" to "EMP" is ignored because the
                // comparison ignores case.
                if (!oldValue.Equals(_updateTable, StringComparison.OrdinalIgnoreCase))
                {
                    // Without a model builder the name is stored but the column update flags stay
                    // as they were.
                    if (ModelBuilder != null)
                    {
                        ModelBuilder.MappedTable(_updateTable);
                        // Switching the update table clears update, key, where-clause and identity
                        // flags on every column, because they described the previous table.
                        // Columns that are not DwColumn are skipped.
                        foreach (var column in Columns)
                        {
                            var col = column as DwColumn;
                            if (col != null)
                            {
                                col.Update = false;
                                col.Key = false;
                                col.UpdateWhereClause = false;
                                col.Identity = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets update where.
        /// </summary>
        public DwUpdateWhere UpdateWhere { get; set; }

        /// <summary>
        /// Gets node.
        /// </summary>
        public DwNodeType Node => DwNodeType.Table;

        /// <summary>
        /// Gets or sets filter string.
        /// </summary>
        public IExpressionable<string> Filter { get; set; }

        /// <summary>
        /// Gets or sets sort string.
        /// </summary>
        public IExpressionable<string> Sort { get; set; }

        /// <summary>
        /// Gets or sets delete.
        /// </summary>
        public IDwUpdate Delete { get; set; }

        /// <summary>
        /// Gets or sets insert.
        /// </summary>
        public IDwUpdate Insert { get; set; }

        /// <summary>
        /// Gets or sets procedure.
        /// </summary>
        public string Procedure { get; set; }

        /// <summary>
        /// Gets or sets retrieve.
        /// </summary>
        public IDwRetrieve Retrieve { get; set; }

        /// <summary>
        /// Gets or sets select attribute.
        /// </summary>
        public string SelectAttribute { get; set; }

        /// <summary>
        /// Gets or sets update.
        /// </summary>
        public IDwUpdate Update { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether update key.
        /// </summary>
        public bool UpdateKeyInPlace { get; set; }

        IDwReadOnlyUpdate IDwReadOnlyTable.Delete => Delete;

        IDwReadOnlyUpdate IDwReadOnlyTable.Insert => Insert;

        string IDwReadOnlyTable.Procedure => Procedure;

        IDwReadOnlyUpdate IDwReadOnlyTable.Update => Update;

        bool IDwReadOnlyTable.UpdateKeyInPlace => UpdateKeyInPlace;

        string IDwReadOnlyTable.UpdateTable => UpdateTable;

        DwUpdateWhere IDwReadOnlyTable.UpdateWhere => UpdateWhere;

        IReadOnlyExpressionable<string> IDwReadOnlyTable.Filter => Filter;

        IReadOnlyExpressionable<string> IDwReadOnlyTable.Sort => Sort;

        IReadOnlyList<IDwReadOnlyColumn> IDwReadOnlyTable.Columns => Columns;

        /// <summary>
        /// A table node cannot be changed from syntax; calling this always throws.
        /// </summary>
        bool IDwNode<IDwTable>.Modify(string syntax)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets or sets a value indicating whether has join.
        /// </summary>
        internal bool HasJoin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has union.
        /// </summary>
        internal bool HasUnion { get; set; }

        /// <summary>
        /// Gets the procedure Terminator.
        /// </summary>
        internal string ProcedureTerminator { get { return ";1"; } }

        /// <summary>
        /// Gets dw model builder.
        /// </summary>
        internal IDwModelBuilder ModelBuilder { get; private set; }

        /// <summary>
        /// Gets or sets original procedure.
        /// </summary>
        internal string OriginalProcedure { get; set; }

        /// <summary>
        /// Gets or sets pb arguments.
        /// </summary>
        internal IReadOnlyDictionary<string, KeyValuePair<Type, string>> PbArguments
        {
            // Exposes the stored dictionary itself, including the second value of each pair, not a
            // copy.
            get
            {
                return this._arguments;
            }

            set
            {
                // Setting null throws, unlike Arguments, and the copy uses the default
                // case-sensitive comparer.
                _arguments = value.ToDictionary(m => m.Key, m => m.Value);
            }
        }

        /// <summary>
        /// Find Column
        /// </summary>
        /// <param name="name">name of column</param>
        /// <returns>Returns instance of DwColumn</returns>
        public IDwColumn FindColumn(string name)
        {
            // Case-insensitive match on the column name; returns null when none matches, and
            // throws if a column has a null name.
            return this.Columns.FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Find Column
        /// </summary>
        /// <param name="id">id of column</param>
        /// <returns>Returns instance of DwColumn</returns>
        public IDwColumn FindColumnById(int id)
        {
            return this.Columns.FirstOrDefault(m => m.ID == id);
        }

        /// <summary>
        /// Adds argument.
        /// </summary>
        /// <param name="name">name of argument</param>
        /// <param name="type">type of argument</param>
        public void AddArgument(string name, Type type)
        {
            // Replaces an existing entry, so adding a name twice keeps one entry with the newer
            // type and an empty second value.
            if (_arguments.ContainsKey(name))
                _arguments[name] = new KeyValuePair<Type, string>(type, string.Empty);
            else
                _arguments.Add(name, new KeyValuePair<Type, string>(type, string.Empty));
        }

        /// <summary>
        /// Clear all arguments
        /// </summary>
        public void ClearArguments()
        {
            _arguments.Clear();
        }

        /// <summary>
        /// Set sql query builder
        /// </summary>
        /// <param name="sqlBuilder">instance of ISqlBuilder</param>
        protected void SetQueryBuilder(ISqlBuilder sqlBuilder)
        {
            this.SqlQuery = sqlBuilder;
        }

        /// <summary>
        /// Gets query builder.
        /// </summary>
        /// <param name="dataContext">dataContext database context</param>
        /// <returns>Returns instantce of ISqlBuilder</returns>
        internal ISqlBuilder GetQueryBuilder(DataContext dataContext)
        {
            // The parsed query is cached on first use and later calls ignore the context passed
            // in; SelectAttribute wins over Procedure, and null is returned when both are blank.
            if (SqlQuery == null)
            {
                var syntax = SelectAttribute;
                if (string.IsNullOrWhiteSpace(syntax))
                    syntax = Procedure;
                if (!string.IsNullOrWhiteSpace(syntax))
                {
					var retrieveParser = new PbRetrieveParser();
					SqlQuery =  retrieveParser.ParserSqlSelect(Name, syntax, Arguments, dataContext);
				}
			}
			return SqlQuery;
        }

        /// <summary>
        /// Sets dw model builder.
        /// </summary>
        /// <param name="modelBuilder">dw model builder</param>
        internal void SetModelBuilder(IDwModelBuilder modelBuilder)
        {
            this.ModelBuilder = modelBuilder;
        }

        /// <summary>
        /// Creates the argument dictionary with case-insensitive names and gives every sub-node a
        /// default, so the getters never return null on a table built with a model builder.
        /// </summary>
        private void Init()
        {
            _arguments = new Dictionary<string, KeyValuePair<Type, string>>(StringComparer.OrdinalIgnoreCase);
            _columns = new List<IDwColumn>();
            Delete = new DwUpdate(ExprManager);
            Update = new DwUpdate(ExprManager);
            Insert = new DwUpdate(ExprManager);
            Filter = this.CreateExpression<string>(string.Empty);
            Sort = this.CreateSortExpression();
            Retrieve = new DwRetrieve(ExprManager);
        }

        private ISqlBuilder SqlQuery { get; set; }

        /// <summary>
        /// Table Arguments.
        /// </summary>
        protected Dictionary<string, KeyValuePair<Type, string>> _arguments;

        /// <summary>
        /// Table columns.
        /// </summary>
        protected List<IDwColumn> _columns;

        private string _updateTable;
    }
}
