/*
 * Fills large-object properties of already-retrieved models with separate queries, one per matched
 * property and result row. For table blobs, model properties are matched case-insensitively to
 * TableBlobMeta entries not flagged IsMargeToMainSql, and each match runs a scalar SELECT whose
 * result is stored in the property. For ink pictures, each matched property receives an InkPicture
 * built from a two-column SELECT. Both paths build positional arguments from the model via
 * BuildSelectBlobArgument and SQL text via GetTableBlobSelect or GetInkpictureSelect, which
 * delimit identifiers through the data context's SqlGenerationHelper. The async methods follow the
 * same steps, awaiting each query in turn with the given cancellation token.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class RetrieveBlobGenerator<TModel>
    {
        private readonly IDataSource _source;
        private readonly IModelAccessor<TModel> _accessor;

        public RetrieveBlobGenerator(IDataSource dataSource, IDwModelFactory<TModel> modelFactory)
        {
            _source = dataSource;
            _accessor = modelFactory.GetAccessor();
        }
        
        /// <summary>
        /// Each item of resultSet is cast to TModel, so an item of another type throws
        /// InvalidCastException. With 2 blob properties and 50 rows this issues 100 scalar queries,
        /// one after another.
        /// </summary>
        public void RetrieveTableBlob(IList<object> resultSet)
        {
            if (_source.DataContext.ContextOptions.DelimitIdentifier)
            {
                _ = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            }

            // Only TableBlobMeta entries not marked IsMargeToMainSql count here; a property whose
            // name matches none of them is skipped entirely.
            var tableBlobs = _source.DwMeta.TableBlobs
                .Where(m => m is TableBlobMeta meta && !meta.IsMargeToMainSql).ToList();
            var properties = _accessor.ModelMeta.Properties.Where(m =>
                tableBlobs.Exists(t => t.Name.Equals(m.Name, System.StringComparison.OrdinalIgnoreCase)));
            foreach (var property in properties)
            {
                // The lookup takes the first entry with a matching name from the full TableBlobs
                // list, and the type check below skips it if that entry is not a TableBlobMeta.
                var tableBlobMeta = _source.DwMeta.TableBlobs.FirstOrDefault(m =>
                    m.Name.Equals(property.Name, System.StringComparison.OrdinalIgnoreCase));
                if (tableBlobMeta == null)
                {
                    continue;
                }

                if (tableBlobMeta is not TableBlobMeta blobMeta)
                {
                    continue;
                }

                foreach (var model in resultSet)
                {
                    object[] parameterValues =
                        BuildSelectBlobArgument(blobMeta.Parameters, (TModel)model, _accessor);
                    string select = GetTableBlobSelect(blobMeta);
                    // The scalar result is stored on the model by property index, with no
                    // conversion in this class.
                    object scalar = _source.DataContext.SqlExecutor.Scalar<object>(select, parameterValues);

                    _accessor.SetValue((TModel)model, property.Index, scalar);
                }
            }
        }

        /// <summary>
        /// Same steps as RetrieveTableBlob, with each scalar query awaited in turn and the token
        /// passed to the executor.
        /// </summary>
        public async Task RetrieveTableBlobAsync(IList<object> resultSet, CancellationToken cancellationToken)
        {
            if (_source.DataContext.ContextOptions.DelimitIdentifier)
            {
                _ = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            }

            var tableBlobs = _source.DwMeta.TableBlobs
                .Where(m => m is TableBlobMeta meta && !meta.IsMargeToMainSql).ToList();
            var properties = _accessor.ModelMeta.Properties.Where(m =>
                tableBlobs.Exists(t => t.Name.Equals(m.Name, System.StringComparison.OrdinalIgnoreCase)));
            foreach (var property in properties)
            {
                var tableBlobMeta = _source.DwMeta.TableBlobs.FirstOrDefault(m =>
                    m.Name.Equals(property.Name, System.StringComparison.OrdinalIgnoreCase));
                if (tableBlobMeta == null)
                {
                    continue;
                }

                if (tableBlobMeta is not TableBlobMeta tableBlob)
                {
                    continue;
                }

                foreach (var model in resultSet)
                {
                    object[] parameterValues =
                        BuildSelectBlobArgument(tableBlob.Parameters, (TModel)model, _accessor);
                    string select = GetTableBlobSelect(tableBlob);
                    object scalar = await _source.DataContext.SqlExecutor
                        .ScalarAsync<object>(select, parameterValues, cancellationToken);

                    _accessor.SetValue((TModel)model, property.Index, scalar);
                }
            }
        }

        public void RetrieveInkPicture(IList<object> resultSet)
        {
            if (_source.DataContext.ContextOptions.DelimitIdentifier)
            {
                _ = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            }

            // Properties are chosen by InkPictures.Exists on the property name, then matched to
            // their metadata case-insensitively below.
            var properties = _accessor.ModelMeta.Properties.Where(m => _source.DwMeta.InkPictures.Exists(m.Name));
            foreach (var property in properties)
            {
                var inkPictureMeta = _source.DwMeta.InkPictures.FirstOrDefault(m =>
                    m.Name.Equals(property.Name, System.StringComparison.OrdinalIgnoreCase));
                if (inkPictureMeta == null)
                {
                    continue;
                }

                if (inkPictureMeta is not InkPictureMeta picture)
                {
                    continue;
                }

                foreach (var model in resultSet)
                {
                    {
                        object[] parameterValues =
                            BuildSelectBlobArgument(picture.Parameters, (TModel)model, _accessor);
                        string select = GetInkpictureSelect(picture);
                        // A new InkPicture is created for every row and assigned even when the
                        // query returns nothing, leaving the property an InkPicture with neither
                        // Data nor BackImage set.
                        var inkPicture = new InkPicture();
                        DynamicModel dynamicModel =
                            _source.DataContext.SqlExecutor.SelectOne<DynamicModel>(select, parameterValues);
                        // Column 0 is the picture column and column 1 the back-image column, in
                        // the order GetInkpictureSelect lists them; a value that is not a byte
                        // array leaves that member unset.
                        if (dynamicModel?.GetValue(0) is byte[] imageData)
                        {
                            inkPicture.Data = imageData;
                        }

                        if (dynamicModel?.GetValue(1) is byte[] image)
                        {
                            inkPicture.BackImage = image;
                        }

                        _accessor.SetValue((TModel)model, property.Index, inkPicture);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors RetrieveInkPicture, with each single-row query awaited and the token passed
        /// through.
        /// </summary>
        public async Task RetrieveInkPictureAsync(IList<object> resultSet, CancellationToken cancellationToken)
        {
            if (_source.DataContext.ContextOptions.DelimitIdentifier)
            {
                _ = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            }

            var properties = _accessor.ModelMeta.Properties.Where(m => _source.DwMeta.InkPictures.Exists(m.Name));
            foreach (var property in properties)
            {
                var inkPictureMeta = _source.DwMeta.InkPictures.FirstOrDefault(m =>
                    m.Name.Equals(property.Name, System.StringComparison.OrdinalIgnoreCase));
                if (inkPictureMeta == null)
                {
                    continue;
                }

                if (inkPictureMeta is not InkPictureMeta picture)
                {
                    continue;
                }

                foreach (var model in resultSet)
                {
                    {
                        object[] parameterValues =
                            BuildSelectBlobArgument(picture.Parameters, (TModel)model, _accessor);
                        string select = GetInkpictureSelect(picture);
                        var inkPicture = new InkPicture();
                        DynamicModel dynamicModel = await _source.DataContext.SqlExecutor
                            .SelectOneAsync<DynamicModel>(select, parameterValues, cancellationToken);
                        if (dynamicModel?.GetValue(0) is byte[] imageData)
                        {
                            inkPicture.Data = imageData;
                        }

                        if (dynamicModel?.GetValue(1) is byte[] image)
                        {
                            inkPicture.BackImage = image;
                        }

                        _accessor.SetValue((TModel)model, property.Index, inkPicture);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns one slot per parameter name, filled in order from model properties matched
        /// case-insensitively. A name with no matching property is skipped without advancing the
        /// index, so later values shift left and the tail stays null: parameters a, x, b with no
        /// property x give [valueA, valueB, null].
        /// </summary>
        private object[] BuildSelectBlobArgument(IReadOnlyList<string> parameters, TModel model, IModelAccessor<TModel> accessor)
        {
            object[] accumulator = new object[parameters.Count];
            int index = 0;
            foreach (string parameter in parameters)
            {
                IPropertyMeta property = accessor.ModelMeta.Properties.FirstOrDefault(m =>
                    m.Name.Equals(parameter, System.StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    object value = accessor.GetValue(model, property.Index);
                    accumulator[index++] = value;
                }
            }

            return accumulator;
        }

        /// <summary>
        /// The key clause is inserted verbatim, with no delimiting or escaping applied in this
        /// method.
        /// </summary>
        private string GetTableBlobSelect(TableBlobMeta blobMeta)
        {
            ISqlGenerationHelper sqlGenerationHelper = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            string keyClause = blobMeta.KeyClause;
            string column = sqlGenerationHelper.DelimitIdentifier(blobMeta.Column);
            string table = blobMeta.Table;
            // Each dot-separated part of the table name is delimited on its own and rejoined with
            // dots, so schema.blobs becomes two delimited identifiers joined by a dot rather than
            // one.
            string[] tableSplitChar = table.Split('.');
            for (int i = 0; i < tableSplitChar.Length; i++)
            {
                if (i == 0)
                {
                    table = sqlGenerationHelper.DelimitIdentifier(tableSplitChar[i]);
                }
                else
                {
                    table += "." + sqlGenerationHelper.DelimitIdentifier(tableSplitChar[i]);
                }
            }
            
            // Upper-casing happens after delimiting, on the whole delimited strings, and only for
            // Oracle with delimited identifiers turned on.
            if (_source.DataContext.ContextOptions.DelimitIdentifier && 
                _source.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                column = column.ToUpper();
                table = table.ToUpper();
            }
            return $"SELECT {column} FROM {table} WHERE {keyClause}";
        }
        
        /// <summary>
        /// Builds the same statement shape as GetTableBlobSelect but selects the picture column and
        /// then the back-image column, the order RetrieveInkPicture reads them by index.
        /// </summary>
        private string GetInkpictureSelect(InkPictureMeta inkPictureMeta)
        {
            ISqlGenerationHelper sqlGenerationHelper = _source.DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            string keyClause = inkPictureMeta.KeyClause;
            string column = sqlGenerationHelper.DelimitIdentifier(inkPictureMeta.Column);
            string backImage = sqlGenerationHelper.DelimitIdentifier(inkPictureMeta.BackImage);
            string table = inkPictureMeta.Table;
            string[] tableSplitChar = table.Split('.');
            for (int i = 0; i < tableSplitChar.Length; i++)
            {
                if (i == 0)
                {
                    table = sqlGenerationHelper.DelimitIdentifier(tableSplitChar[i]);
                }
                else
                {
                    table += "." + sqlGenerationHelper.DelimitIdentifier(tableSplitChar[i]);
                }
            }
            
            if (_source.DataContext.ContextOptions.DelimitIdentifier && 
                _source.DataContext.ContextOptions.DatabaseType == DatabaseType.Oracle)
            {
                column = column.ToUpper();
                backImage = backImage.ToUpper();
                table = table.ToUpper();
            }
            return $"SELECT {column}, {backImage} FROM {table} WHERE {keyClause}";
        }

        /// <summary>
        /// Returns whether the property name exists in the ink picture metadata, the same test
        /// IsInkPictures makes.
        /// </summary>
        private bool IsTableBlob(IPropertyMeta m)
        {
            return _source.DwMeta.InkPictures.Exists(m.Name);
        }

        private bool IsInkPictures(IPropertyMeta m)
        {
            return _source.DwMeta.InkPictures.Exists(m.Name);
        }
    }
}
