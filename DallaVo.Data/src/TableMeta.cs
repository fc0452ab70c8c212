/*
 * Table metadata that holds columns and update, filter, sort and related parts, with either a
 * select source or a stored procedure source. Setting either source through its property clears
 * the other, drops the cached query builder and passes the procedure name, or an empty one, to the
 * model builder. Added columns and cloned parts are tied to this table's expression manager.
 */
using System;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    public class TableMeta : DwTableBase, ITableMeta
    {
        internal TableMeta(IDwExpressionManager owner, IDwModelBuilder modelBuilder) : base(owner, modelBuilder)
        {

        }

        public new string SelectAttribute
        {
            get { return base.SelectAttribute; }
            set
            {
                // Null, empty or blank values are ignored, so this setter cannot clear the select
                // source; only assigning a non-blank Procedure does.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    base.SelectAttribute = value;
                    base.Procedure = null;

                    this.SetQueryBuilder(null);
                    if (this.ModelBuilder != null)
                    {
                        // The empty name passed here matches the Procedure that was just cleared.
                        this.ModelBuilder.Procedure(string.Empty);
                    }
                }
            }
        }

        public new string Procedure
        {
            get { return base.Procedure; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (this.ModelBuilder != null)
                    {
                        this.ModelBuilder.Procedure(value);
                    }
                    base.Procedure = value;
                    this.SetQueryBuilder(null);
                    base.SelectAttribute = null;
                }

            }
        }

        public void AddColumn(IDwColumn column)
        {
            // Only columns built on DwElement carry an expression manager to merge. After the
            // merge the column is repointed to this table's manager, so both share one.
            if (column is DwElement<IDwColumn> dwColumn)
            {
                ((DwExpressionManager)this.ExprManager).Merge(dwColumn.ExprManager);
                dwColumn.ExprManager = this.ExprManager;
            }

            this._columns.Add(column);
        }

        #region ICloneable<Table> Members

        internal override IDwTable Clone(IDwExpressionManager exprManager)
        {
            // Initializers run in order through the public setters. Procedure is assigned before
            // SelectAttribute, so a non-blank select source clears Procedure again. Each non-blank
            // assignment also notifies the model builder, which the clone shares with this table.
            var result = new TableMeta(exprManager, this.ModelBuilder)
            {
                _arguments = this.PbArguments?.ToDictionary(m => m.Key, m => m.Value),
                _columns = this.Columns.Select(m => DwClone.Clone(m, exprManager)).ToList(),
                Delete = DwClone.Clone(this.Delete, exprManager),
                Filter = DwClone.Clone(this.Filter, exprManager),
                Sort = DwClone.Clone(this.Sort, exprManager),
                Insert = DwClone.Clone(this.Insert, exprManager),
                Procedure = this.Procedure,
                Retrieve = DwClone.Clone(this.Retrieve, exprManager),
                SelectAttribute = this.SelectAttribute,
                Update = DwClone.Clone(this.Update, exprManager),
                UpdateKeyInPlace = this.UpdateKeyInPlace,
                UpdateTable = this.UpdateTable,
                UpdateWhere = this.UpdateWhere
            };

            return result;
        }

        #endregion
    }
}
