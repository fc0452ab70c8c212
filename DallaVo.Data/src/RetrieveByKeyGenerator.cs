using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Retrieves the rows of the update table whose key columns match the given values (in the
    /// order of the key columns) or the key values of a model, and adds them to the primary buffer.
    /// </summary>
    internal class RetrieveByKeyGenerator<TModel>
    {
        private readonly IDataSource _source;
        private readonly IModelAccessor<TModel> _accessor;

        public RetrieveByKeyGenerator(IDataSource source, IModelFactory<TModel> modelFactory)
        {
            _source = source;
            _accessor = modelFactory.GetAccessor();
        }

        /// <summary>
        /// Returns how many rows were read. They are appended after whatever the primary buffer
        /// already holds.
        /// </summary>
        public int RetrieveByKey(object[] arguments)
        {
            var models = _source.DataContext.SqlExecutor.Select<TModel>(BuildSqlBuilder(arguments));
            return AddToBuffer(models);
        }

        public async Task<int> RetrieveByKeyAsync(object[] arguments, CancellationToken cancellationToken = default)
        {
            // The key values travel as where values inside the builder, so the separate parameter
            // array is empty.
            var models = await _source.DataContext.SqlExecutor.SelectAsync<TModel>(BuildSqlBuilder(arguments), new object[0], cancellationToken);
            return AddToBuffer(models);
        }

        public int RetrieveByKey(TModel model)
        {
            return RetrieveByKey(GetKeyValues(model));
        }

        public Task<int> RetrieveByKeyAsync(TModel model, CancellationToken cancellationToken = default)
        {
            return RetrieveByKeyAsync(GetKeyValues(model), cancellationToken);
        }

        /// <summary>
        /// Evaluated anew on each use, in table column order, which is the order key values must be
        /// passed in.
        /// </summary>
        private IEnumerable<DwColumn> KeyColumns =>
            _source.DwMeta.DataWindow.Table.Columns.Cast<DwColumn>().Where(m => m.Key);

        private object[] GetKeyValues(TModel model)
        {
            // Values are read by the column's Name, while the SQL matches on DbName when it has
            // one.
            return KeyColumns.Select(m => _accessor.GetValue(model, m.Name)).ToArray();
        }

        /// <summary>
        /// Selects every mapped column of the update table; each key column is matched to the
        /// value at its position.
        /// </summary>
        private ISqlQueryBuilder BuildSqlBuilder(object[] arguments)
        {
            var table = _source.DwMeta.DataWindow.Table;
            var keys = KeyColumns.ToList();
            // A table with no key columns accepts only an empty array, and then no WHERE is added.
            if (arguments == null || arguments.Length != keys.Count)
            {
                throw new System.ArgumentException(Properties.Resource.KEY_PARAMETERS_NOTMATCH_EXCEPTION);
            }

            var builder = new SqlQueryBuilder("");
            builder.From(GetIdentifier(table.UpdateTable));
            foreach (DwColumn column in table.Columns)
            {
                // Columns without a database name are left out of the select list.
                if (!string.IsNullOrEmpty(column.DbName))
                {
                    builder.Select(GetIdentifier(column.DbName));
                }
            }

            for (int i = 0; i < keys.Count; i++)
            {
                var identifier = GetIdentifier(keys[i].DbName ?? keys[i].Name);
                // The first key opens the WHERE and each later key is ANDed onto it.
                if (builder.HasWhere)
                {
                    builder.AsWhere().AndWhereValue(identifier, arguments[i]);
                }
                else
                {
                    builder.WhereValue(identifier, arguments[i]);
                }
            }

            return builder;
        }

        private int AddToBuffer(IList<TModel> models)
        {
            _source.Buffer.Primary.AddRange(models.Cast<object>());
            return models.Count;
        }

        private string GetIdentifier(string name)
        {
            // Oracle folds unquoted names to upper case, so delimited names are upper-cased to
            // match.
            if (_source.DataContext.ContextOptions.DelimitIdentifier &&
                _source.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                return name.ToUpper();
            }

            return name;
        }
    }
}
