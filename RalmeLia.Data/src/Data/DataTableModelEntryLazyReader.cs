/*
 * Lazily turns DataTable rows into model entries for a write formatter. Rows are filtered by index
 * range and then, when changedOnly is set, by change state. Each row becomes an entry holding
 * current and original values for every column in the column range. Nothing is read until the
 * formatter enumerates, but the setting is validated in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data;

internal class DataTableModelEntryLazyReader<TModel> : IEnumerable<IModelEntry<TModel>>
{
    private readonly bool _changedOnly;
    private readonly DataFormatSetting? _setting;

    private readonly DataRowCollection _rows;
    private readonly DataColumnCollection _columns;

    public DataTableModelEntryLazyReader(DataRowCollection rows, DataColumnCollection columns, bool changedOnly = false, DataFormatSetting? setting = null)
    {
        // Without model meta, only the start-not-after-end ordering is checked; a null setting
        // skips the check and then becomes a default.
        FormatUtils.CheckSetting(setting);
        _rows = rows;
        _columns = columns;
        _setting = setting ?? new DataFormatSetting();
        _changedOnly = changedOnly;
    }

    public IEnumerator<IModelEntry<TModel>> GetEnumerator()
    {
        for (int index = 0; index < _rows.Count; index++)
        {
            if (FilterRow(index))
            {
                DataRow row = _rows[index];
                ModelState ms = GetModelState(row);
                // Added, modified and deleted rows all count as changed. A detached row maps to
                // NotTracked and is dropped when changedOnly is set.
                bool modified = ms == ModelState.NewModified || ms == ModelState.Modified || ms == ModelState.Deleted;
                if (!_changedOnly || (_changedOnly && modified))
                {
                    yield return GetModelEntry(row, ms);
                }
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private IModelEntry<TModel> GetModelEntry(DataRow row, ModelState state)
    {
        ModelEntry<TModel> entry = new ModelEntry<TModel>(state);

        for (int index = 0; index < _columns.Count; index++)
        {
            if (FilterColumn(index))
            {
                DataColumn column = _columns[index];
                object val = DBNull.Value;
                object oldVal = DBNull.Value;
                // Deleted rows have no current version, so both values come from the original.
                // Added rows have no original, so the old value stays DBNull. A detached row
                // leaves both values as DBNull.
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        val = row[column];
                        break;
                    case DataRowState.Modified:
                        val = row[column];
                        oldVal = row[column, DataRowVersion.Original];
                        break;
                    case DataRowState.Deleted:
                        val = oldVal = row[column, DataRowVersion.Original];
                        break;
                    case DataRowState.Unchanged:
                        val = oldVal = row[column, DataRowVersion.Current];
                        break;
                }

                // Equals compares boxed values by value. For example, original 10 and current 12
                // gives Modified, while 10 and 10 gives NotModified. An added row with value 5
                // compared to DBNull gives Modified.
                PropertyState ps = val.Equals(oldVal) ? PropertyState.NotModified : PropertyState.Modified;
                entry.SetPropertyEntry(column.ColumnName, val, oldVal, ps);
            }
        }

        return entry;
    }

    private ModelState GetModelState(DataRow row)
    {
        ModelState ms;
        switch (row.RowState)
        {
            case DataRowState.Added:
                ms = ModelState.NewModified;
                break;
            case DataRowState.Deleted:
                ms = ModelState.Deleted;
                break;
            case DataRowState.Modified:
                ms = ModelState.Modified;
                break;
            case DataRowState.Unchanged:
                ms = ModelState.NotModified;
                break;
            default:
                ms = ModelState.NotTracked;
                break;
        }
        return ms;
    }

    private bool FilterRow(int index)
    {
        // A negative EndRow means no upper bound. For example, StartRow 1 with EndRow 3 keeps
        // indices 1 to 3, and -1 with -1 keeps all rows.
        return index >= _setting!.StartRow && (_setting.EndRow < 0 || index <= _setting.EndRow);
    }

    private bool FilterColumn(int index)
    {
        // This uses the same rule as FilterRow: StartProperty 0 with EndProperty 1 keeps only the
        // first two columns.
        return index >= _setting!.StartProperty && (_setting.EndProperty < 0 || index <= _setting.EndProperty);
    }
}
