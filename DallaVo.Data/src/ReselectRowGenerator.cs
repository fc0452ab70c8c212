/*
 * Re-reads one row of the primary buffer from the database and writes the fresh values back into
 * it. ReselectRow and ReselectRowAsync build a single-row query from the table metadata. Updatable
 * columns form the select list, and key columns, filled from the row's current values, form the
 * WHERE clause. If the builder validates against the data context, the query runs. When a model
 * comes back, RefreshRow copies each updatable column into the row.
 */
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ReselectRowGenerator<TModel>
    {
        private readonly IDataSource _source;
        private readonly IModelAccessor<TModel> _accessor;
        
        public ReselectRowGenerator(IDataSource source, IDwModelFactory<TModel> modelFactory)
        {
            _source = source;
            _accessor = modelFactory.GetAccessor();
        }

        /// <summary>
        /// Returns true whenever the query validates, even if no row matches and nothing is
        /// refreshed; false means no query was run.
        /// </summary>
        public bool ReselectRow(int rowIndex)
        {
            ISqlQueryBuilder sqlBuilder = BuildSqlBuild(rowIndex);
            if (sqlBuilder.Validate(_source.DataContext))
            {
                TModel model = _source.DataContext.SqlExecutor.SelectOne<TModel>(sqlBuilder);
                if (model != null)
                {
                    RefreshRow(rowIndex, model);
                }
                return true;
            }
            return false;
        }

        public async Task<bool> ReselectRowAsync(int rowIndex, CancellationToken cancellationToken = default)
        {
            ISqlQueryBuilder sqlBuilder = BuildSqlBuild(rowIndex);
            if (sqlBuilder.Validate(_source.DataContext))
            {
                TModel model = await _source.DataContext.SqlExecutor.SelectOneAsync<TModel>(sqlBuilder, cancellationToken);
                if (model != null)
                {
                    RefreshRow(rowIndex, model);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// With key columns id and site, the WHERE clause becomes a WhereValue on id followed by an
        /// AndWhereValue on site; a column that is both updatable and a key is selected and also
        /// filtered on.
        /// </summary>
        private ISqlQueryBuilder BuildSqlBuild(int index)
        {
            SqlQueryBuilder builder = new SqlQueryBuilder("");
            builder.From(GetIdentifier(_source.DwMeta.DataWindow.Table.UpdateTable));
            foreach (IDwColumn column in _source.DwMeta.DataWindow.Table.Columns)
            {
                DwColumn updateColumn = (DwColumn) column;
                if (updateColumn.Update)
                {
                    builder.Select(GetIdentifier(updateColumn.DbName));
                }
                if (updateColumn.Key)
                {
                    object value = _source.Buffer.Primary.GetValue(index, updateColumn.Name, true);
                    // The filter falls back to the column's Name when DbName is null, while the
                    // select list uses DbName alone.
                    string identifier = GetIdentifier(updateColumn.DbName ?? updateColumn.Name);
                    if (builder.HasWhere)
                    {
                        builder.AsWhere().AndWhereValue(identifier, value);
                    }
                    else
                    {
                        builder.WhereValue(identifier, value);
                    }
                }
            }

            return builder;
        }

        /// <summary>
        /// Only columns flagged Update are written back, matching the select list, so key-only
        /// columns keep their current values.
        /// </summary>
        private void RefreshRow(int rowIndex, TModel model)
        {
            IDwDataRow row = _source.Buffer.Primary.GetRow(rowIndex);
            foreach (IDwColumn column in _source.DwMeta.DataWindow.Table.Columns)
            {
                if (column.Update)
                {
                    object value = _accessor.GetValue(model, column.Name);
                    row.SetValue(column.Name, value, DwBuffer.Primary, false);
                }
            }
        }
        
        /// <summary>
        /// The name is upper-cased only with delimited identifiers on Oracle, so emp_id becomes
        /// EMP_ID; every other case returns it unchanged.
        /// </summary>
        private string GetIdentifier(string name)
        {
            if (_source.DataContext.ContextOptions.DelimitIdentifier && 
                _source.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                return name.ToUpper();
            }

            return name;
        }
    }
}
