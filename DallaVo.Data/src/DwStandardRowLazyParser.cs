/*
 * Turns raw JSON rows into model entries lazily, producing each row only when the caller advances
 * the enumeration. Every row node is read in a fixed order: its row number, its state, then column
 * data whose children become property entries by position. Values for properties flagged as DW
 * table blobs or ink pictures go through blob conversion and the rest go through ValueConvert. Any
 * conversion failure is rethrown as a FormatException that names the property and value. The
 * base-class collection _importeds is cleared at each row, and the _sccessed count grows with each
 * counted conversion.
 */
using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
        ///     Json原始文本解析(存在延迟期间)
        /// </summary>
        internal sealed class DwStandardRowLazyParser<TModel> : ModelEntryLazyParserBase<TModel>, IEnumerable<KeyValuePair<int, IModelEntry>>, IEnumerable
        {
            private const string ROWS_STATUS = "rowstatus";
            private const string ROWS_COLUMNS = "columns";
            private const string ROWS_ID = "rowid";


            /// <summary>
            /// 数据库中定义为blob类型的列对应的数据成员
            /// </summary>
            private readonly IDictionary<string, IPropertyMeta> _blobProperties;

            public DwStandardRowLazyParser(
                INodeReader nodeReader,
                IModelMeta modelMeta,
                DataFormatSetting setting,
                IDictionary<string, MetaColumn> metaColumns, RowFormat rowFormat = RowFormat.Normal)
                : base(nodeReader, modelMeta, setting, metaColumns, rowFormat)
            {
                // Properties that are not DwPropertyMeta are left out. The dictionary ignores
                // case, so GetValue matches Photo and photo alike, and two names that differ only
                // in case make ToDictionary throw ArgumentException.
                _blobProperties = modelMeta.Properties.Where(m =>
                {
                    var proInfo = m as DwPropertyMeta;
                    return proInfo != null && (proInfo.IsDwTableBlob || proInfo.IsInkPicture);
                })
                .ToDictionary(key => key.Name, val => val, StringComparer.OrdinalIgnoreCase);
            }

            public IEnumerator<KeyValuePair<int, IModelEntry>> GetEnumerator()
            {
                var rownum = 0;
                // Each Read advances to the next row node; the key that is yielded comes from the
                // row's own number, not from rownum.
                while (_nodeReader.Read())
                {
                    var row = _nodeReader.ReadAsNode();
                    var tuple = this.ReadRowToModelEntry(row, rownum);
                    yield return tuple;
                    rownum++;
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// 将一行数据生成ModelEntry
            /// </summary>
            private KeyValuePair<int, IModelEntry> ReadRowToModelEntry(INodeReader reader, int rowNum)
            {
                // Cleared for each row so that nothing recorded for the previous row carries over.
                _importeds.Clear();
                reader.Read();
                // The row number becomes the yielded key; its .Value at the end throws if the
                // number is missing.
                var row = reader.ValueReader.ToInt32();

                reader.Read();
                // .Value throws when the status is missing; in RowFormat.Delete the read status is
                // replaced by Deleted.
                ModelState state = (ModelState)reader.ValueReader.ToInt32().Value;
                state = _rowFormat == RowFormat.Delete ? ModelState.Deleted : state;

                // The entry is created with its final state before any column is added.
                var entries = new ModelEntry<TModel>(state);

                //遍历当前行的所有列
                if (reader.Read())
                {
                    // The first Read moves past the state to the column data, and each further
                    // Read yields one child node; i is that child's position, so the third child
                    // sets property index 2.
                    int i = 0;
                    while (reader.Read())
                    {
                        var node = reader.ReadAsNode();
                        var tuple = this.GetNodeData(node, i);
                        SetPropertyEntry(entries, i, null, tuple.currentValue, tuple.state, tuple.originalValue, false);

                        i++;
                    }
                }
                return new KeyValuePair<int, IModelEntry>(row.Value, entries);
            }

            /// <summary>
            /// 内部对象值转换
            /// </summary>
            protected override object GetValue(string property, object value, Type dataType, bool nullable = false, bool isCount = false)
            {
                try
                {
                    object data;
                    //特殊blob类型属性处理
                    if (_blobProperties.ContainsKey(property))
                    {
                        data = ConvertBlobValue(value, dataType);
                    }
                    else
                    {
                        data = ValueConvert.Convert(value, dataType);
                    }

                    // Counted only after conversion has succeeded, so a failed value never raises
                    // _sccessed.
                    if (isCount)
                    {
                        _sccessed++;
                    }

                    return data;
                }
                catch (Exception ex)
                {
                    string message = $"Invalid data format, name: {property}, value: {value}";
                    // GetTypeCode reports DateTime only for the plain type; a DateTime? target
                    // reports Object and gets the general message.
                    if (Type.GetTypeCode(dataType) == TypeCode.DateTime)
                    {
                        message = $"Invalid datetime format, name: {property}, value: {value}";
                    }

                    throw new FormatException(message, ex);
                }
            }

            /// <summary>
            /// 将一个Balob类型转换为程序可以识别的类型
            /// </summary>
            private object ConvertBlobValue(object value, Type targetType)
            {
                object data = null;
                if (value == null)
                {
                    return data;
                }

                // Nullable targets are unwrapped first. A target other than InkPicture, byte[] or
                // string yields null without error, as does a null value.
                var type = Nullable.GetUnderlyingType(targetType) ?? targetType;

                if (type == typeof(InkPicture))
                {
                    data = DwBlobConvert.ToInkPicture(value.ToString());
                }
                else if (type == typeof(byte[]))
                {
                    data = DwBlobConvert.ToDwByteArray(value.ToString());
                }
                else if (type == typeof(string))
                {
                    data = DwBlobConvert.ToString(value.ToString());
                }

                return data;
            }
        }
}
