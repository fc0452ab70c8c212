/*
 * Extension methods that prepare a data store for an update from request data. SetUpdateProperties
 * copies the target table, where mode and key-in-place flag onto the store's table metadata, then
 * marks the named columns as identity, key or updatable. ImportJson loads the primary, filter and
 * delete buffers from JSON text. Column names that FindColumn does not resolve are skipped.
 */
namespace DallaVo.Data
{
    public static class DataStoreExtensions
    {
        public static void SetUpdateProperties(this IDataStoreBase dataStore, DwUpdateProperties updateProperties)
        {
            // A null argument leaves the store unchanged.
            if (updateProperties != null)
            {
                dataStore.DwMeta.DataWindow.Table.UpdateTable = updateProperties.Table;
                // UpdateWhere is assigned before the column loops because the updatable-column
                // loop reads it back to decide UpdateWhereClause.
                dataStore.DwMeta.DataWindow.Table.UpdateWhere = updateProperties.UpdateWhere;
                dataStore.DwMeta.DataWindow.Table.UpdateKeyInPlace = updateProperties.UpdateKeyInPlace;

                var identityColumn = dataStore.DwMeta.DataWindow.Table.FindColumn(updateProperties.IdentityColumn);
                if (identityColumn != null)
                {
                    // Flags here are only ever set to true, so columns already marked by existing
                    // metadata keep their flags.
                    identityColumn.Identity = true;
                }

                if (updateProperties.UniqueKeyColumns != null)
                {
                    foreach (var keyColumnName in updateProperties.UniqueKeyColumns)
                    {
                        var column = dataStore.DwMeta.DataWindow.Table.FindColumn(keyColumnName);
                        if (column != null)
                        {
                            column.Key = true;
                        }
                    }
                }

                if (updateProperties.UpdatableColumns != null)
                {
                    foreach (var updateableColumnName in updateProperties.UpdatableColumns)
                    {
                        var column = dataStore.DwMeta.DataWindow.Table.FindColumn(updateableColumnName);
                        if (column != null)
                        {
                            column.Update = true;
                            if (dataStore.DwMeta.DataWindow.Table.UpdateWhere == DwUpdateWhere.KeyAndUpdatableColumns)
                            {
                                // Updatable columns join the WHERE clause only in
                                // KeyAndUpdatableColumns mode. For example, with KeyColumns the
                                // listed columns get Update but not UpdateWhereClause.
                                column.UpdateWhereClause = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null or whitespace buffers are skipped. The others are imported through one importer in
        /// the order primary, filter, delete.
        /// </summary>
        public static void ImportJson(this IDataStoreBase dataStore, string? primary, string? filter, string? delete)
        {
            var importer = new DwStandardRowImporter(dataStore);
            if (!string.IsNullOrWhiteSpace(primary))
            {
                importer.Import(primary, DwBuffer.Primary);
            }
            if (!string.IsNullOrWhiteSpace(filter))
            {
                importer.Import(filter, DwBuffer.Filter);
            }
            if (!string.IsNullOrWhiteSpace(delete))
            {
                importer.Import(delete, DwBuffer.Delete);
            }
        }
    }
}
