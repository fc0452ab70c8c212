/*
 * Extension methods that give an IDataStoreBase JSON, XML and text import and export plus typed
 * reads and writes of buffer cells. The import and export members forward to
 * DataStoreDataExtensions, and the JSON import wrappers turn exceptions into -5 with the message
 * in the error ref. Cell access casts the store to DataStoreBase and picks a buffer by DwBuffer.
 * Reads go through GetValues or GetBlock; writes go through SetValues or InternalSetBlock. Row
 * ranges are normalized the same way, and buffers are padded with empty rows before writing. Model
 * types are mapped to columns by position through ModelSetter when reading and ModelGetter when
 * writing.
 */
using DallaVo.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    public static partial class DataStoreExtensions
    {
        #region ExportJson
        /// <summary>
        /// Exports only the primary buffer: plain JSON when format is false, otherwise the keyed
        /// JSON form with MappingMethod.Key.
        /// </summary>
        public static string ExportJson(this IDataStoreBase dataStore, bool format = false)
        {
            return !format ? DataStoreDataExtensions.ExportPlainJson(dataStore, DwBuffer.Primary) : DataStoreDataExtensions.ExportJson(dataStore, DwBuffer.Primary, MappingMethod.Key);
        }

        /// <summary>
        /// Same plain-or-keyed choice, applied to one chosen buffer, optionally with changed rows
        /// only.
        /// </summary>
        public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, bool changedonly, bool format)
        {
            return !format ? DataStoreDataExtensions.ExportPlainJson(dataStore, dwbuffer, changedonly) : DataStoreDataExtensions.ExportJson(dataStore, dwbuffer, changedonly, MappingMethod.Key);
        }

        /// <summary>
        /// The flags select which buffers and which extra data go into one export; format again
        /// picks plain or keyed output.
        /// </summary>
        public static string ExportJson(this IDataStoreBase dataStore, bool primarydata, bool filterdata, bool deletedata, bool dwcdata, bool format = false)
        {
            return !format ? DataStoreDataExtensions.ExportPlainJson(dataStore, primarydata, filterdata, deletedata, dwcdata) : DataStoreDataExtensions.ExportJson(dataStore, primarydata, filterdata, deletedata, dwcdata, MappingMethod.Key);
        }

        /// <summary>
        /// Forwards the row and column range unchanged, so the callee decides what the -1 defaults
        /// mean.
        /// </summary>
        public static string ExportJson(this IDataStoreBase dataStore, DwBuffer dwbuffer, int startRow = 0, int endRow = -1, int startColumn = 0, int endColumn = -1, bool format = false)
        {
            return !format ? DataStoreDataExtensions.ExportPlainJson(dataStore, dwbuffer, startRow, endRow, startColumn, endColumn) : DataStoreDataExtensions.ExportJson(dataStore, dwbuffer, startRow, endRow, startColumn, endColumn, MappingMethod.Key);
        }
        #endregion

        #region ImportJson
        /// <summary>
        /// On success the importer's return value passes through and error is left untouched; any
        /// exception is reported as -5 with its message copied into error.
        /// </summary>
        public static int ImportJson(this IDataStoreBase dataStore, string json, ref string error, DwBuffer dwbuffer = DwBuffer.Primary, int startRow = 0, int endRow = -1, int startColumn = 0, int endColumn = -1, int dwStartColumn = 0)
        {
            try
            {
                return DataStoreDataExtensions.ImportJson(dataStore, json, dwbuffer, startRow, endRow, startColumn, endColumn, dwStartColumn);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return -5;
            }
        }

        /// <summary>
        /// Same -5 and error-message handling as ImportJson, for the keyed import over a row range.
        /// </summary>
        public static int ImportJsonByKey(this IDataStoreBase dataStore, string json, ref string error, DwBuffer dwbuffer = DwBuffer.Primary, int startRow = 0, int endRow = -1)
        {
            try
            {
                return DataStoreDataExtensions.ImportJsonByKey(dataStore, json, dwbuffer, startRow, endRow);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return -5;
            }
        }

        /// <summary>
        /// The cast to DataStoreBase sits inside the try, so a store of another type also ends up
        /// as -5 with the cast message.
        /// </summary>
        public static int ImportRowFromJson(this IDataStoreBase dataStore, string json, int row, ref string error, DwBuffer dwbuffer = DwBuffer.Primary)
        {
            try
            {
                return ((DataStoreBase)dataStore).DataImporter.ImportRow(json, row, DataFormat.Json, dwbuffer);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return -5;
            }
        }
        #endregion

        /// <summary>
        /// Unlike the JSON wrappers this has no catch, so importer exceptions reach the caller. XML
        /// and JSON always go to the Primary buffer, and any format other than Text, Xml or Json
        /// throws NotImplementedException.
        /// </summary>
        public static int ImportString(this IDataStoreBase dataStore, DataFormat importType, string text, int startRow = 0, int endRow = -1, int startColumn = 0, int endColumn = -1, int dwStartColumn = 0)
        {
            switch (importType)
            {
                case DataFormat.Text:
                    return DataStoreDataExtensions.ImportString(dataStore, text, startRow, endRow, startColumn, endColumn, dwStartColumn);
                case DataFormat.Xml:
                    // A non-blank UseTemplate routes XML through the template importer; that path
                    // passes only the row range and ignores the column arguments.
                    if (!string.IsNullOrWhiteSpace(dataStore.DwMeta.DataWindow.Export.Xml.UseTemplate))
                    {
                        var template = dataStore.GetTemplate();
                        return DwTemplateImporter.Import(dataStore, template, text, startRow, endRow);
                    }
                    return DataStoreDataExtensions.ImportXml(dataStore, text, DwBuffer.Primary, startRow, endRow, startColumn, endColumn, dwStartColumn);
                case DataFormat.Json:
                    return DataStoreDataExtensions.ImportJson(dataStore, text, DwBuffer.Primary, startRow, endRow, startColumn, endColumn, dwStartColumn);
                default:
                    throw new NotImplementedException();
            }
        }

        public static int Update(this IDataStoreBase dataStore, bool resetFlag, PbResultStyle resultStyle)
        {
            try
            {
                var result = dataStore.Update(resetFlag);
                // Flags always reports 1 whatever Update returned. In every style, an
                // exception becomes -1 with no message kept.
                return resultStyle switch
                {
                    PbResultStyle.Flags => 1,
                    _ => result,
                };
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Scans from the row after the given one to the last row. For example, in a 3-row buffer
        /// with row 2, start is 3 and end is 2, so -1 comes back at once; row -1 starts the scan at
        /// row 0.
        /// </summary>
        public static int GetNextModified(this IDataStoreBase dataStore, int row, DwBuffer dwbuffer)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(dwbuffer);
            var start = row + 1;
            var end = buffer.Count - 1;
            if (start > end)
            {
                return -1;
            }
            return buffer.FindIndexByRow(dwRow => UiExtend.IsRowModified(dataStore, dwRow), start, end);
        }

        /// <summary>
        /// The list is trimmed first; a null store or blank list returns null. Each result is one
        /// entry of a "~N"-joined string, so properties a and b give "a~Nb".
        /// </summary>
        public static string Describe(this IDataStore dataStore, string propertyList)
        {
            propertyList = propertyList?.Trim();
            if (dataStore == null || string.IsNullOrWhiteSpace(propertyList)) return null;

            var values = new List<string>();
            // The parser decides whether the list is a set of expressions to evaluate or a set of
            // property paths; the two modes are never mixed.
            var data = InstructionParser.ParseDescribe(propertyList);
            if (data.IsEvaluate)
            {
                values = GetEvaluateValue(dataStore, data);
            }
            else
            {
                values = GetPropertyValue(dataStore,data);
            }
            return string.Join("~N", values);
        }
        /// <summary>
        /// Reads each property path through the property locator. A path that names nothing gives
        /// "!" and a property without a value gives "?".
        /// </summary>
        private static List<string> GetPropertyValue(IDataStore dataStore, InstructionData data)
        {
            var values = new List<string>();
            // The expression manager is taken from the DwElement form of DwMeta so the locator can
            // resolve paths that involve expressions.
            var exprManager = ((DwElement)dataStore.DwMeta).ExprManager;
            foreach (var key in data.Properties)
            {
                var (found, _) = PropertyLocator.Instance.Locate(key, dataStore, exprManager, false, out var accessor);
                var value = found ? accessor?.GetValue()?.ToString() : "!";
                values.Add(value ?? "?");
            }
            return values;
        }

        /// <summary>
        /// Each expression is evaluated with its own line number; a null result becomes an empty
        /// string, where the property path gives "?" instead.
        /// </summary>
        private static List<string> GetEvaluateValue(IDataStore dataStore, InstructionData data)
        {
            var values = new List<string>();
            foreach (var exp in data.EvaluateData)
            {
                var value = dataStore.Evaluate<object>(exp.Expression, exp.LineNum)?.ToString();
                values.Add(value ?? string.Empty);
            }            
            return values;
        }

        #region GetValue

        /// <summary>
        /// Passes buffer.Count as endRow, one past the last index; the range overload sizes its
        /// array to the rows that exist, so all rows come back. An empty buffer gives an empty
        /// array.
        /// </summary>
        public static TValue[] GetValues<TValue>(this IDataStoreBase dataStore, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            return GetValues<TValue>(dataStore, column, 0, buffer.Count, bufferType, isOriginalValue);
        }

        /// <summary>
        /// Negative start becomes 0, negative end becomes the last row, and a reversed range is
        /// swapped. The array is clipped to existing rows: with 5 rows, start 3 and end 10 give a
        /// size of min(8, 2) = 2, holding rows 3 and 4.
        /// </summary>
        public static TValue[] GetValues<TValue>(this IDataStoreBase dataStore, string column, int startRow, int endRow, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            int count = buffer.Count;
            if (startRow < 0) startRow = 0;
            if (endRow < 0) endRow = count > 0 ? count - 1 : 0;
            if (startRow > endRow) Swap(ref startRow, ref endRow);
            if (startRow >= count) return new TValue[0];

            var value = new TValue[(endRow - startRow + 1 > count - startRow) ? count - startRow : endRow - startRow + 1];
            var position = 0;
            for (int row = startRow; row <= endRow; row++)
            {
                if (row < 0 || row >= count)
                {
                    break;
                }
                // The stored object is cast directly, so it must already be of type TValue.
                value[position] = (TValue)buffer.GetValue(row, column, isOriginalValue);
                position++;
            }
            return value;
        }

        #endregion

        #region GetBlock

        /// <summary>
        /// Rows follow the same clamping as GetValues; a negative end column means the last table
        /// column, and an end column past the table is cut back to the last one. Row i of the
        /// result holds buffer row startRow + i.
        /// </summary>
        public static TModel[] GetBlock<TModel>(this IDataStoreBase dataStore, int startRow, short startColumn, int endRow, short endColumn, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            var count = buffer.Count;

            if (startRow < 0) startRow = 0;
            if (endRow < 0) endRow = count > 0 ? count - 1 : 0;
            if (startColumn < 0) startColumn = 0;
            if (endColumn < 0) endColumn = (short)(dataStore.DwMeta.DataWindow.Table.Columns.Count - 1);

            if (startRow > endRow) Swap(ref startRow, ref endRow);
            if (startColumn > endColumn) Swap(ref startColumn, ref endColumn);
            if (startRow >= count) return new TModel[0];

            // The array is sized before the column clipping below; the row count does not depend
            // on columns.
            var model = new TModel[(endRow - startRow + 1 > count - startRow) ? count - startRow : endRow - startRow + 1];
            if (endColumn >= dataStore.DwMeta.DataWindow.Table.Columns.Count)
            {
                endColumn = (short)(dataStore.DwMeta.DataWindow.Table.Columns.Count - 1);
            }
            var length = (endColumn - startColumn) + 1;
            var position = 0;

            var type = typeof(TModel);
            // For primitive, string or decimal TModel only startColumn is read per row, and the
            // rest of the column range is ignored.
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
            {
                for (int row = startRow; row <= endRow; row++)
                {
                    if (row < 0 || row >= count)
                    {
                        break;
                    }
                    model[position] = (TModel)buffer.GetValue(row, startColumn, isOriginalValue);
                    position++;
                }
            }
            else
            {
                var modelSetter = new ModelSetter(typeof(TModel));
                // The model type is checked once, before any row is read.
                modelSetter.VerifyModel();
                for (int row = startRow; row <= endRow; row++)
                {
                    if (row < 0 || row >= count)
                    {
                        break;
                    }
                    // A fresh accessor per row gives each row its own model instance. Columns are
                    // written by offset, so startColumn lands at position 0.
                    var accessor = modelSetter.GenerateSetter(length);
                    for (int column = startColumn; column <= endColumn; column++)
                    {
                        var value = buffer.GetValue(row, column, isOriginalValue);
                        accessor.SetValue(column - startColumn, value);
                    }
                    model[position] = (TModel)accessor.Instance;
                    position++;
                }
            }
            return model;
        }

        #endregion

        #region GetRowData

        /// <summary>
        /// Reads the range row..row and takes element 0. A row past the end gives an empty array,
        /// so indexing throws IndexOutOfRangeException. A negative row clamps to the whole buffer,
        /// so row 0 comes back.
        /// </summary>
        public static TModel GetRowData<TModel>(this IDataStoreBase dataStore, int row, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            return GetRowsData<TModel>(dataStore, row, row, bufferType, isOriginalValue)[0];
        }        

        /// <summary>
        /// Passing buffer.Count as endRow is clipped by GetBlock, so every row of the buffer is
        /// read with all columns.
        /// </summary>
        public static TModel[] GetRowsData<TModel>(this IDataStoreBase dataStore, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            return GetRowsData<TModel>(dataStore, 0, buffer.Count, bufferType, isOriginalValue);
        }

        #endregion

        #region SetItem
        /// <summary>
        /// The column number is turned into a name through ModelMeta; GetDwMeta throws
        /// NotImplementedException when DwMeta is not a DwMeta.
        /// </summary>
        public static void SetItem(this IDataStoreBase dataStore, int row, short column, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            var dwMeta = GetDwMeta(dataStore);
            var name = dwMeta.ModelMeta.NameOf(column);
            SetItem(dataStore, row, name, value, bufferType);
        }

        /// <summary>
        /// Goes through the ranged SetValues with start and end both equal to row. A scalar is
        /// written to that row; a non-string enumerable writes only its first item, and an empty
        /// one throws IndexOutOfRangeException.
        /// </summary>
        public static void SetItem(this IDataStoreBase dataStore, int row, string column, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            SetValues(dataStore, column, row, row, value, bufferType);
        }
        #endregion

        #region SetValues
        /// <summary>
        /// An empty buffer first gets one empty row. Enumerable items are written from row 0,
        /// appending rows as needed: 2 rows and a list of 4 append rows 2 and 3. A string or any
        /// other value is written to row 0 only.
        /// </summary>
        public static void SetValues(this IDataStoreBase dataStore, string column, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            if (buffer.Count < 1)
            {
                buffer.AddEmpty();
            }
            int index = 0;
            if (!(value is string) && (value is IEnumerable enumerable))
            {
                foreach (var item in enumerable)
                {
                    if (index >= buffer.Count)
                    {
                        buffer.AddEmpty();
                    }
                    buffer.SetValue(index++, column, item);
                }
            }
            else
            {
                buffer.SetValue(index, column, value);
            }
        }

        /// <summary>
        /// The buffer is padded through endRow before items are written from startRow. Fewer items
        /// than the range throws after the items present are written: range 1..3 with a list of 2
        /// fills rows 1 and 2, then throws.
        /// </summary>
        public static void SetValues(this IDataStoreBase dataStore, string column, int startRow, int endRow, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            CheckRowIndex(ref startRow, ref endRow, buffer.Count);

            if (!(value is string) && (value is IEnumerable enumerable))
            {
                for (int index = buffer.Count; index <= endRow; index++)
                {
                    buffer.AddEmpty();
                }
                var rowIndex = startRow;
                var count = 0;
                var end = false;
                foreach (var item in enumerable)
                {
                    if (rowIndex > endRow)
                    {
                        end = true;
                        break;
                    }
                    buffer.SetValue(rowIndex++, column, item);
                    count++;
                }
                // end is set only when items remain after endRow, so a list exactly as long as the
                // range passes this check.
                if (!end && count < (endRow - startRow + 1))
                {
                    throw new IndexOutOfRangeException();
                }
            }
            else
            {
                // A scalar or string goes to startRow alone; this path does no padding.
                buffer.SetValue(startRow, column, value);
            }
        }
        #endregion

        #region SetBlock

        /// <summary>
        /// Fixed range with addAll off, so items past endRow are ignored.
        /// </summary>
        public static void SetBlock(this IDataStoreBase dataStore, int startRow, short startColumn, int endRow, short endColumn, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            InternalSetBlock(dataStore, startRow, startColumn, endRow, endColumn, value, bufferType, false);
        }
        #endregion

        #region SetRowData

        /// <summary>
        /// Covers columns 0 through the last table column of one row; a model is spread over them
        /// by position.
        /// </summary>
        public static void SetRowData(this IDataStoreBase dataStore, int row, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            int endColumn = (dataStore.DwMeta.DataWindow.Table.Columns.Count - 1);
            InternalSetBlock(dataStore, row, 0, row, (short)endColumn, value, bufferType, false);
        }
        #endregion

        #region SetRowsData

        public static void SetRowsData(this IDataStoreBase dataStore, object value, DwBuffer bufferType = DwBuffer.Primary)
        {
            // Enumerable input first discards every row of the target buffer, so the items are
            // written from row 0 of an emptied list.
            if (value is IEnumerable)
            {
                var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
                dataStore.RowsDiscard(0, buffer.Count, bufferType);
            }

            // The -1 arguments let the range checks choose row 0 and every column. addAll makes
            // each item take one row from 0 onward, appending rows as needed. A non-enumerable
            // value skips the discard and overwrites row 0.
            InternalSetBlock(dataStore, -1, -1, -1, -1, value, bufferType, true);
        }
        #endregion

        private static DwMeta GetDwMeta(IDataStoreBase dataStore)
        {
            if (dataStore.DwMeta is DwMeta meta)
                return meta;
            throw new NotImplementedException($"ModelType: {dataStore.DwMeta.ModelType}.");
        }
        /// <summary>
        /// A string is excluded so it is treated as one value, not a sequence of chars.
        /// </summary>
        private static bool TryGetEnumerator(object value, out IEnumerator enumerator)
        {
            enumerator = value is string ? null : (value as IEnumerable)?.GetEnumerator();
            return enumerator != null;
        }
        /// <summary>
        /// Normalizes without capping at count: with 4 rows, -1 and -1 become 0..3, and an empty
        /// buffer gives 0..0, which callers pad for.
        /// </summary>
        private static void CheckRowIndex(ref int start, ref int end, int count)
        {
            if (start < 0) start = 0;
            if (end < 0) end = count > 0 ? count - 1 : 0;
            if (start > end) Swap(ref start, ref end);
        }
        /// <summary>
        /// Negative end means the last of count columns; a reversed pair is swapped.
        /// </summary>
        private static void CheckColumnIndex(ref short start, ref short end, int count)
        {
            if (start < 0) start = 0;
            if (end < 0) end = (short)(count - 1);
            if (start > end) Swap(ref start, ref end);
        }
        private static void Swap<T>(ref T small, ref T large)
        {
            var temp = small;
            small = large;
            large = temp;
        }
        /// <summary>
        /// Reads all table columns of the row range, mapping each row to TModel through GetBlock.
        /// </summary>
        private static TModel[] GetRowsData<TModel>(this IDataStoreBase dataStore, int startRow, int endRow, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            int endColumn = (dataStore.DwMeta.DataWindow.Table.Columns.Count - 1);
            return GetBlock<TModel>(dataStore, startRow, 0, endRow, (short)endColumn, bufferType, isOriginalValue);
        }
        /// <summary>
        /// Each item of the value fills one row from startRow. A primitive item is copied into
        /// every column of the range, and a model item is read by position across it. A
        /// non-enumerable value is treated as a one-item sequence.
        /// </summary>
        private static void InternalSetBlock(IDataStoreBase dataStore, int startRow, short startColumn, int endRow, short endColumn, object value, DwBuffer bufferType = DwBuffer.Primary, bool addAll = false)
        {
            ModelGetter modelGetter = null;

            var buffer = ((DataStoreBase)dataStore).DataSource.Buffer.GetDataBuffer(bufferType);
            var count = buffer.Count;
            CheckRowIndex(ref startRow, ref endRow, count);
            CheckColumnIndex(ref startColumn, ref endColumn, dataStore.DwMeta.DataWindow.Table.Columns.Count);

            if (!TryGetEnumerator(value, out var enumerator))
            {
                enumerator = new[] { value }.GetEnumerator();
            }
            // 明确是基元类型
            var isPrimitive = false;
            // The element type decides the primitive path: first type argument for generic types,
            // element type for arrays, the value's own type otherwise. A null value throws here.
            var valueType = value.GetType();
            if (valueType.IsGenericType)
                valueType = valueType.GetGenericArguments()[0];
            else if (valueType.IsArray)
                valueType = valueType.GetElementType();
            if (valueType != null)
            {
                if (valueType.IsPrimitive || valueType == typeof(string) || valueType == typeof(decimal))
                    isPrimitive = true;
            }

            // Outside addAll mode, the buffer is padded so that rows through endRow exist before
            // writing. The AddEmpty below is reached only in addAll mode, once items run past the
            // existing rows.
            for (int row = count; !addAll && row <= endRow; row++)
            {
                buffer.AddEmpty();
            }
            var rowIndex = startRow;
            // count is not updated inside the loop, so in addAll mode each item past the original
            // rows appends exactly one row.
            count = buffer.Count;
            // With addAll the loop runs until items run out; otherwise it stops once rowIndex
            // passes endRow.
            while (enumerator.MoveNext() && (addAll || (!addAll && rowIndex <= endRow)))
            {
                if (rowIndex >= count)
                {
                    buffer.AddEmpty();
                }
                // A null item writes nothing and does not advance rowIndex, so the next item takes
                // the same row.
                if (enumerator.Current != null)
                {
                    if (isPrimitive)
                    {
                        for (int column = startColumn; column <= endColumn; column++)
                        {
                            buffer.SetValue(rowIndex, column, enumerator.Current);
                        }
                    }
                    else
                    {
                        // The getter is built from the first non-null item's type and reused for
                        // every later item.
                        modelGetter ??= new ModelGetter(enumerator.Current.GetType());
                        var accessor = modelGetter.GenerateGetter(enumerator.Current);
                        for (int column = startColumn; column <= endColumn; column++)
                        {
                            // Column offsets start at 0 for startColumn, so model member i goes to
                            // column startColumn + i.
                            var columnValue = accessor.GetValue(column - startColumn);
                            buffer.SetValue(rowIndex, column, columnValue);
                        }
                    }
                    rowIndex++;
                }
            }
        }
    }
}
