/*
 * Turns rows from a node reader into model entries lazily, one per enumeration step. Each row is
 * read as a node and parsed either as a simple row of name-value pairs or as a standard row
 * holding a row-status number and a columns node. Row and column ranges from the DataFormatSetting
 * decide which rows are kept and which columns are stored. Fields such as _nodeReader, _setting,
 * _modelMeta and _sccessed come from the base class, and _sccessed and _importeds are reset for
 * each row.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class ModelEntryLazyParser<TModel> : ModelEntryLazyParserBase<TModel>, IEnumerable<IModelEntry<TModel>>
    {
        private const string ROWS_STATUS = "row-status";
        private const string ROWS_COLUMNS = "columns";

        public ModelEntryLazyParser(INodeReader nodeReader, IModelMeta modelMeta, DataFormatSetting setting, IDictionary<string, MetaColumn> metaColumns, RowFormat rowFormat = RowFormat.Normal) : base(nodeReader, modelMeta, setting, metaColumns, rowFormat)
        {

        }

        public IEnumerator<IModelEntry<TModel>> GetEnumerator()
        {
            int index = 0;
            // Every row is parsed, even outside the range, so the reader stays on row boundaries;
            // index counts all rows, kept or not.
            while (Read())
            {
                if (ReadRowToModelEntry(index, out IModelEntry<TModel> modelEntry))
                {
                    if (FilterRow(index))
                    {
                        // With model meta, a row is yielded only if _sccessed, reset to zero at
                        // the start of each row, is above zero after reading it.
                        if (_modelMeta == null || _modelMeta != null && _sccessed > 0)
                            yield return modelEntry;
                    }
                }
                index++;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private bool ReadRowToModelEntry(int rowNum, out IModelEntry<TModel> modelEntry)
        {
            _sccessed = 0;
            _importeds.Clear();
            bool readOnly = false;
            var nodeRead = _nodeReader.ReadAsNode();
            // Rows outside StartRow..EndRow are still read but marked readOnly, so no properties
            // are stored; here an EndRow of zero or less sets no upper limit. Example: with
            // StartRow 2 and EndRow 5, row 6 is readOnly and the method returns false.
            if (rowNum < _setting.StartRow || (_setting.EndRow > 0 && rowNum > _setting.EndRow))
            {
                readOnly = true;
            }
            modelEntry = (_rowFormat == RowFormat.Simple) ? GetSimpleRow(nodeRead, readOnly) : GetStandardRow(nodeRead, readOnly);
            return !readOnly;
        }

        private IModelEntry<TModel> GetSimpleRow(INodeReader nodeReader, bool readOnly)
        {
            var entry = new ModelEntry<TModel>(ModelState.NewModified);
            IValueReader valueReader = null;
            int i = 0;
            // i counts every child node, so the column position passed to FilterColumn matches the
            // node's place in the row.
            for (; nodeReader.Read(); i++)
            {
                if (nodeReader.CurrentNodeType != DataNodeType.Value)
                {
                    var keyRead = nodeReader.ReadAsNode();
                    // A child node that holds nothing is stored with null current and original
                    // values, then skipped.
                    if (!keyRead.Read())
                    {
                        if (FilterColumn(i, keyRead.Name) && !readOnly)
                        {
                            SetPropertyEntry(entry, i, keyRead.Name, null, null);
                        }
                        continue;
                    }
                    else
                    {
                        valueReader = keyRead.ValueReader;
                    }
                }
                else
                {
                    valueReader = nodeReader.ValueReader;
                }
                if (FilterColumn(i, valueReader.Name) && !readOnly)
                {
                    SetPropertyEntry(entry, i, valueReader.Name, valueReader.Value);
                }
            }
            return entry;
        }

        private IModelEntry<TModel> GetStandardRow(INodeReader nodeReader, bool readOnly)
        {
            var rowValue = MoveNextValue(nodeReader, ROWS_STATUS);
            // The row-status value is cast straight to ModelState; the Delete row format overrides
            // it with Deleted.
            var modelState = (ModelState)rowValue.ValueReader.ToInt32().Value;
            modelState = (_rowFormat == RowFormat.Delete) ? ModelState.Deleted : modelState;
            var entry = new ModelEntry<TModel>(modelState);
            MoveNext(nodeReader, ROWS_COLUMNS);
            var columnRead = nodeReader.ReadAsNode();
            StanderdRowRead(entry, columnRead, readOnly);
            // Advances the row reader once more after the columns node has been read.
            nodeReader.Read();
            return entry;
        }

        private bool FilterRow(int rowNum)
        {
            // EndRow below zero means no upper limit. Example: StartRow 2 and EndRow 5 keep rows 2
            // to 5.
            if (rowNum >= _setting.StartRow && (_setting.EndRow < 0 || rowNum <= _setting.EndRow))
                return true;
            return false;
        }

        private int GetPropertyOffset(int nodeIndex)
        {
            // Example: StartProperty 2 gives column 5 an offset of 3; a negative StartProperty
            // uses the column number as is.
            if (_setting.StartProperty < 0)
                return nodeIndex;
            return nodeIndex - _setting.StartProperty;
        }

        private bool CheckDwColumn(int columnNum)
        {
            if (_modelMeta == null)
                return true;
            // Example: 10 properties and DwStartColumn 3 leave 7 readable, so column 5 with
            // StartProperty 2 (offset 3) passes.
            var propCount = (_setting.DwStartColumn < 0) ? _modelMeta.PropertyCount : _modelMeta.PropertyCount - _setting.DwStartColumn;
            return propCount > GetPropertyOffset(columnNum);
        }

        private bool CanReadColumn(int index, int columnNum)
        {
            // A column passes when it is at or after StartProperty, fits the property count and is
            // not past EndProperty; a negative EndProperty means no end.
            if (columnNum >= _setting.StartProperty && CheckDwColumn(columnNum) && (_setting.EndProperty < 0 || columnNum <= _setting.EndProperty))
                return true;
            return false;
        }
    }
}
