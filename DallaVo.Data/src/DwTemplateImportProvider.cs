/*
 * Feeds imported entries into a datastore and tells the import schema which columns exist and what
 * their types are. Columns are read once in the constructor from the datastore's model metadata.
 * The ranged Import checks the settings against that metadata, then imports entries one at a time
 * inside the row window.
 */
using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal class DwTemplateImportProvider : ITemplateImportProvider
    {
        private readonly IDataStoreBase _dataStore;
        private readonly IDictionary<string, Type> _columns;

        public DwTemplateImportProvider(IDataStoreBase dataStore)
        {
            _dataStore = dataStore;
            _columns = new Dictionary<string, Type>();
            LoadColumns();
        }

        private void LoadColumns()
        {
            // If the meta is not a DwMeta the column map stays empty, and a duplicate property
            // name makes Add throw.
            if (_dataStore.DwMeta is DwMeta dw)
            {
                foreach (var col in dw.ModelMeta.Properties)
                {
                    _columns.Add(col.Name, col.DataType);
                }
            }
        }

        public IDictionary<string,Type> GetColumns()
        {
            return _columns;
        }

        /// <summary>
        /// An empty sequence returns 0 without calling the datastore; otherwise all entries go to
        /// the datastore in a single ImportEntry call.
        /// </summary>
        public int Import(IEnumerable<IModelEntry> entries)
        {
            if (entries.Count() == 0)
                return 0;
            
            return _dataStore.ImportEntry(entries);
        }

        /// <summary>
        /// Rows are zero-based: entries before StartRow are skipped, the loop stops after EndRow,
        /// and EndRow -1 means no upper bound. Example: StartRow 2 and EndRow 4 over six entries
        /// imports rows 2, 3 and 4 and returns 3.
        /// </summary>
        public int Import(IEnumerable<IModelEntry> entries, DataFormatSetting setting)
        {
            var count = 0;
            var row = 0;

            //Check import setting
            if (_dataStore.DwMeta is DwMeta dw)
            {
                FormatUtils.CheckImportSetting(setting, dw.ModelMeta);
            }

            foreach (var entry in entries)
            {
                if (row < setting.StartRow)
                {
                    row++;
                    continue;
                }

                if (row < setting.StartRow || ((row > setting.EndRow) && (setting.EndRow != -1)))
                {
                    break;
                }

                _dataStore.ImportEntry(entry);
                count++;
                row++;
            }
            return count;
        }
    }
}
