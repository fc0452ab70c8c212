/*
 * Models a DataWindow table section whose arguments, columns, update parts, filter, sort and
 * retrieve settings all share one expression manager. Init gives each new instance empty
 * collections and default parts. The syntax constructor then passes its text to Modify, which
 * parses only when a parser is attached. Clone creates a table on another manager, lets Init run,
 * and then replaces those parts with clones or copies of this table's.
 */
using System;
using DallaVo.Data;
using System.Linq;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
    public class DwTable : DwTableBase
    {
        /// <summary>
        /// DwTable Syntax Parser
        /// </summary>
        internal IDwNodeParser<IDwTable> _parser;

        /// <summary>
        /// Returns new instance of <see cref="DwTable"/>
        /// </summary>
        /// <param name="syntax">DataWindow Syntax</param>
        internal DwTable(string syntax)
            : base(new DwExpressionManager(null))
        {
            // Init runs before Modify, so the collections and update parts exist before any parse.
            // Modify's result is ignored, so syntax that does not parse still leaves a table with
            // Init's defaults.
            Init();
            Modify(syntax);
        }

        /// <summary>
        /// Returns new instance of <see cref="DwTable"/>
        /// </summary>
        /// <param name="exprManager">Datawindow Expressions Manager</param>
        internal DwTable(IDwExpressionManager exprManager)
            : this(exprManager, null)
        { }


        internal DwTable(IDwExpressionManager exprManager, IDwModelBuilder modelBuilder)
            : base(exprManager, modelBuilder)
        {
            Init();
        }

        private void Init()
        {
            // Argument names are compared ignoring case, so "Id" and "ID" map to one entry.
            _arguments = new Dictionary<string, KeyValuePair<Type, string>>(StringComparer.OrdinalIgnoreCase);

            _columns = new List<IDwColumn>();

            // Delete, Update and Insert each get their own DwUpdate object, so a change to one
            // never appears in the others.
            Delete = new DwUpdate(ExprManager);            
            Update = new DwUpdate(ExprManager);
            Insert = new DwUpdate(ExprManager);

            // Filter starts as an empty-string expression rather than null.
            Filter = CreateExpression<string>("");
            Sort = CreateSortExpression();
            Retrieve = new DwRetrieve(ExprManager);
        }

        #region IDwTable Members

        /// <summary>
        /// Method to modify <see cref="DwTable"/>'s properties using <see cref="DwTable"/> Syntax.
        /// </summary>
        /// <param name="syntax">DataWindow Syntax</param>
        /// <returns>true if succeeded, false otherwise.</returns>
        public bool Modify(string syntax)
        {
            // When no parser is attached, this returns false and leaves the table unchanged;
            // otherwise TryParse decides the result.
            return _parser != null && _parser.TryParse(syntax, this);
        }

        #endregion

        internal override IDwTable Clone(IDwExpressionManager exprManager)
        {
            // The constructor runs Init first, and the initializer then overwrites its parts. If
            // PbArguments is null, the clone's argument map becomes null instead of Init's empty
            // one. Columns are cloned one by one; Procedure, SelectAttribute, UpdateKeyInPlace,
            // UpdateTable and UpdateWhere are assigned as they are. _parser is not set, so Modify
            // on the clone returns false.
            DwTable clone = new DwTable(exprManager)
            {
                _arguments = PbArguments?.ToDictionary(m => m.Key, m => m.Value),
                _columns = Columns.Select(m => m.Clone(exprManager)).ToList(),
                Delete = Delete.Clone(exprManager),
                Filter = Filter.Clone(exprManager),
                Sort = Sort.Clone(exprManager),
                Insert = Insert.Clone(exprManager),
                Procedure = Procedure,
                Retrieve = Retrieve.Clone(exprManager),
                SelectAttribute = SelectAttribute,
                Update = Update.Clone(exprManager),
                UpdateKeyInPlace = UpdateKeyInPlace,
                UpdateTable = UpdateTable,
                UpdateWhere = UpdateWhere
            };

            return clone;
        }
    }
}
