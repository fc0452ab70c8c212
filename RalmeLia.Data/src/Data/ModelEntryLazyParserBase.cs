/*
 * Base for parsers that turn a tree of JSON-like nodes into ModelEntry objects for a model type.
 * Each row node's children are matched to model properties by position, by a meta-column index or
 * by name, as DataFormatSetting.MappingMethod selects, and are limited to the configured property
 * range. Cell values go through ValueConvert, and decimal properties are read as decimals. A null
 * for a property that cannot hold null is rejected unless that property's value is supplied on
 * save. Names already set are kept in _importeds so each property is set at most once, and the
 * size of that set also drives positional mapping.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data
{
    internal abstract class ModelEntryLazyParserBase<TModel>
    {
        protected readonly INodeReader _nodeReader;
        protected readonly RowFormat _rowFormat;
        protected readonly DataFormatSetting _setting;

        protected readonly IDictionary<string, MetaColumn> _metaColumns;
        protected readonly IModelMeta _modelMeta;
        /// <summary>
        /// Counts successful conversions of current values. GetValue increments it only when called
        /// with isCount true.
        /// </summary>
        protected int _sccessed;

        /// <summary>
        /// Nothing in this class clears this set, so once a name is recorded, later
        /// SetPropertyEntry calls for that name on this instance do nothing.
        /// </summary>
        protected readonly HashSet<string> _importeds;
        private readonly IPropertyMeta[] _propertyMetas;
        private readonly IDictionary<string, IPropertyMeta> _modelProperties;

        public ModelEntryLazyParserBase(INodeReader nodeReader, IModelMeta modelMeta,
            DataFormatSetting setting, IDictionary<string, MetaColumn> metaColumns,
            RowFormat rowFormat = RowFormat.Normal)
        {
            _nodeReader = nodeReader;
            _setting = setting;
            _rowFormat = rowFormat;
            _metaColumns = metaColumns;
            _modelMeta = modelMeta;
            _importeds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Without model metadata the lookup tables stay null, and every path that uses them
            // checks _modelMeta first.
            if (modelMeta != null)
            {
                _propertyMetas = modelMeta.Properties.ToArray();
                _modelProperties = modelMeta.Properties.ToDictionary(m => m.Name, m => m, StringComparer.OrdinalIgnoreCase);
            }
        }

        public bool IsEnd => _nodeReader.IsEnd;

        public bool Read() => _nodeReader.Read();

        /// <summary>
        /// columnNum advances for every child node, filtered or not, so positional mapping stays
        /// aligned with the source columns. With readOnly set, nodes are still read but nothing is
        /// stored.
        /// </summary>
        protected void StanderdRowRead(ModelEntry<TModel> entry, INodeReader nodeReader, bool readOnly)
        {
            int columnNum = 0;

            while (nodeReader.Read())
            {
                var node = nodeReader.ReadAsNode();
                // Deconstruction is positional: here the value from child 0 of the cell lands in
                // currentValue, the state lands in state, and the value from child 2 lands in
                // originalValue.
                var (currentValue, state, originalValue) = GetNodeData(node, columnNum);

                if (FilterColumn(columnNum, node.Name) && !readOnly)
                {
                    // isSimple is false, so these cells are marked Modified only when the entry is
                    // NewModified and a current value is present.
                    SetPropertyEntry(entry, columnNum, node.Name, currentValue, state, originalValue, false);
                }

                columnNum++;
            }
        }

        /// <summary>
        /// Node names are lower-cased before comparison, so expected names must be given in lower
        /// case. A missing node or an unexpected name throws FormatException.
        /// </summary>
        protected void MoveNext(INodeReader node, params string[] expected)
        {
            if (!node.Read() || !expected.Contains(node.CurrentNodeName.ToLower()))
            {
                throw new FormatException(Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
            }
        }

        /// <summary>
        /// Returns a reader positioned on a value. If the matched node is an object or array, it
        /// descends into it and reads its first child, and throws FormatException when that node is
        /// empty.
        /// </summary>
        protected INodeReader MoveNextValue(INodeReader node, params string[] expected)
        {
            MoveNext(node, expected);

            if (node.CurrentNodeType != DataNodeType.Value)
            {
                node = node.ReadAsNode();

                if (!node.Read())
                {
                    throw new FormatException(Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
                }
            }

            return node;
        }

        protected void SetPropertyEntry(ModelEntry<TModel> entry, int nodeIndex, string name, object currentValue,
            PropertyState? propertyState = null, object originalValue = null, bool isSimple = true)
        {
            // Without model metadata the name and values are stored as given, and the state falls
            // back to PropertyState's default.
            if (_modelMeta != null)
            {
                var propertyMeta = GetPropertyMeta(nodeIndex, name);

                // Unmapped nodes and properties already imported are skipped. The canonical
                // property name then replaces the node's name, so case differences collapse.
                if (propertyMeta == null || _importeds.Contains(propertyMeta.Name)) return;

                name = propertyMeta.Name;

                var newModelState = entry.ModelState == ModelState.New || entry.ModelState == ModelState.NewModified;

                // Only this conversion counts toward _sccessed. It throws FormatException when the
                // value cannot be converted to the property type.
                currentValue = GetValue(name, currentValue, propertyMeta.DataType, newModelState, true);

                // A null for a type that cannot hold null is allowed only when the property is
                // read back after saving, or, for new entries, when its value is produced on
                // insert. That covers an identity column, an ignored property, or one with a
                // default value, a SQL default or a database-generated option other than None. Any
                // other case throws FormatException naming the property.
                if (currentValue == null && !propertyMeta.DataType.CanAssignedNull())
                {
                    bool isRead = false;

                    if (propertyMeta is IUpdatableProperty updatableProperty)
                    {
                        isRead = newModelState && updatableProperty.IsIdentity;
                    }

                    if (!isRead && propertyMeta is IPocoProperty pocoProperty)
                    {
                        isRead = pocoProperty.SaveStrategy == SaveStrategy.ReadAfterSave
                            || (newModelState &&
                                (pocoProperty.SaveStrategy == SaveStrategy.Ignore
                                || pocoProperty.Attribute.DefaultValueDefined
                                || pocoProperty.Attribute.SqlDefaultValueDefined
                                || (pocoProperty.Attribute.DatabaseGeneratedDefined &&
                                    pocoProperty.Attribute.DatabaseGenerated.DatabaseGeneratedOption != DatabaseGeneratedOption.None)));
                    }

                    if (!isRead)
                    {
                        throw new FormatException(string.Format(Properties.Resource.PROPERTY_NULLVALUE_EXCEPTION, name));
                    }
                }

                // && binds before ||, so a simple row with any non-null value, or a NewModified
                // entry with a non-null value, is marked Modified with the type's default as its
                // original value. Otherwise the original value is converted when a state was
                // supplied, or set to the type default when none was.
                if (isSimple && currentValue != null || (!isSimple && entry.ModelState == ModelState.NewModified && currentValue != null))
                {
                    propertyState = PropertyState.Modified;
                    originalValue = propertyMeta.DataType.DefaultValue();
                }
                else
                {
                    originalValue = propertyState != null ?
                        GetValue(name, originalValue, propertyMeta.DataType) : propertyMeta.DataType.DefaultValue();
                }
            }

            // The name is checked again here because the metadata branch is skipped when
            // _modelMeta is null.
            if (!_importeds.Contains(name))
            {
                _importeds.Add(name);
                entry.SetPropertyEntry(name, currentValue, originalValue, propertyState.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Conversion errors are wrapped in a FormatException naming the property and value, with a
        /// datetime-specific message when the target type's TypeCode is DateTime. _sccessed grows
        /// only after a successful conversion.
        /// </summary>
        protected virtual object GetValue(string property, object value, Type dataType, bool nullable = false, bool isCount = false)
        {
            try
            {
                var val = ValueConvert.Convert(value, dataType);

                if (isCount) _sccessed++;

                return val;
            }
            catch (Exception ex)
            {
                var message = $"Invalid data format, name: {property}, value: {value}";

                if (Type.GetTypeCode(dataType) == TypeCode.DateTime)
                {
                    message = $"Invalid datetime format, name: {property}, value: {value}";
                }

                throw new FormatException(message, ex);
            }
        }

        /// <summary>
        /// Index and Key mapping both test the node's position. ColumnIndex needs the node name in
        /// the meta columns and tests that column's index. An unnamed node under ColumnIndex, or an
        /// unknown mapping method, is never accepted.
        /// </summary>
        protected bool FilterColumn(int columnNum, string propertyName)
        {
            bool canAdd = false;

            switch (_setting.MappingMethod)
            {
                case MappingMethod.Index:

                    canAdd = CanReadColumn(columnNum, columnNum);
                    break;

                case MappingMethod.ColumnIndex:

                    if (!string.IsNullOrWhiteSpace(propertyName) && _metaColumns != null && _metaColumns.ContainsKey(propertyName))
                    {
                        canAdd = CanReadColumn(_metaColumns[propertyName].Index, columnNum);
                    }
                    break;

                case MappingMethod.Key:

                    canAdd = CanReadColumn(columnNum, columnNum);
                    break;
            }

            return canAdd;
        }

        /// <summary>
        /// Index mapping looks up the property whose Index equals the computed index. ColumnIndex
        /// first turns the node name into a column index. Key matches the property name ignoring
        /// case. Returns null when nothing matches.
        /// </summary>
        private IPropertyMeta GetPropertyMeta(int nodeIndex, string propertyName)
        {
            switch (_setting.MappingMethod)
            {
                case MappingMethod.Index:

                    return _propertyMetas.FirstOrDefault(x => x.Index == GetPropertyIndex(nodeIndex));

                case MappingMethod.ColumnIndex:

                    if (!string.IsNullOrWhiteSpace(propertyName) && _metaColumns != null && _metaColumns.ContainsKey(propertyName))
                    {
                        var columnIdx = _metaColumns[propertyName].Index;

                        return _propertyMetas.FirstOrDefault(x => x.Index == GetPropertyIndex(columnIdx));
                    }
                    break;

                case MappingMethod.Key:

                    if (_modelProperties.ContainsKey(propertyName))
                    {
                        var property = _modelProperties[propertyName];

                        return property;
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Gives the node's offset from the first imported column; a negative StartProperty means
        /// no offset.
        /// </summary>
        private int GetPropertyOffset(int nodeIndex)
        {
            if (_setting.StartProperty < 0) return nodeIndex;

            return nodeIndex - _setting.StartProperty;
        }

        /// <summary>
        /// With a negative DwStartColumn, the index is the count of properties imported so far, so
        /// nodes fill properties in sequence: after two imports the next node maps to Index 2.
        /// Otherwise the index is DwStartColumn plus the offset, so DwStartColumn 3, StartProperty
        /// 1 and node 2 give Index 4.
        /// </summary>
        private int GetPropertyIndex(int nodeIndex)
        {
            if (_setting.DwStartColumn < 0)
            {
                return _importeds.Count;
            }

            var propertyOffset = GetPropertyOffset(nodeIndex);
            return _setting.DwStartColumn + propertyOffset;
        }

        /// <summary>
        /// Accepts a column only while the model still has a property at that offset. With
        /// PropertyCount 5 and DwStartColumn 3, two properties remain, so offsets 0 and 1 pass and
        /// offset 2 does not.
        /// </summary>
        private bool CheckDwColumn(int columnNum)
        {
            if (_modelMeta == null) return true;

            int propertyCount = _setting.DwStartColumn >= 0 ?
                _modelMeta.PropertyCount - _setting.DwStartColumn : _modelMeta.PropertyCount;

            return propertyCount > GetPropertyOffset(columnNum);
        }

        /// <summary>
        /// The column must be at or after StartProperty, must fit within the model, and must not
        /// exceed EndProperty when EndProperty is zero or more.
        /// </summary>
        private bool CanReadColumn(int index, int columnNum)
        {
            return columnNum >= _setting.StartProperty &&
                CheckDwColumn(columnNum) &&
                (_setting.EndProperty < 0 || columnNum <= _setting.EndProperty);
        }

        /// <summary>
        /// A cell holds up to three children, read by position: 0 is the original value, 1 is the
        /// property state as an integer, and 2 is the current value. Further children are ignored.
        /// </summary>
        protected (object originalValue, PropertyState? state, object currentValue) GetNodeData(INodeReader nodeReader, int nodeIndex)
        {
            object originalValue = null;
            object currentValue = null;
            PropertyState? state = null;

            // For decimal properties the JNodeReader parses floats as decimals while this cell is
            // read, so a value such as 0.1 keeps its exact decimal digits. Default parsing is
            // restored afterwards.
            var isDecimal = IsDecimalType(nodeReader, nodeIndex);
            if (isDecimal)
            {
                FloatParseByDecimal(nodeReader);
            }

            int index = 0;
            while (!nodeReader.IsEnd && nodeReader.Read())
            {
                var node = nodeReader;

                if (node.CurrentNodeType != DataNodeType.Value)
                {
                    node = node.ReadAsNode();

                    // An empty object or array child still uses up its position, leaving that slot
                    // null.
                    if (!node.Read())
                    {
                        index++;
                        continue;
                    }
                }

                switch (index)
                {
                    case 0:
                        originalValue = isDecimal ? node.ValueReader.ToDecimal() : node.ValueReader.Value; break;
                    case 1:
                        // A null state child makes .Value throw InvalidOperationException.
                        state = (PropertyState)node.ValueReader.ToInt32().Value; break;
                    case 2:
                        currentValue = isDecimal ? node.ValueReader.ToDecimal() : node.ValueReader.Value; break;
                }

                index++;
            }

            if (isDecimal)
            {
                RestoreFloatParseHandling(nodeReader);
            }

            return (originalValue, state, currentValue);
        }

        /// <summary>
        /// Only a JNodeReader supports switching float parsing; other readers, and parsers without
        /// metadata, are left as they are.
        /// </summary>
        private void FloatParseByDecimal(INodeReader nodeReader)
        {
            if (_modelMeta != null && nodeReader is JNodeReader jNodeReader)
            {
                jNodeReader.ParseFloatByDecimal();
            }
        }

        private void RestoreFloatParseHandling(INodeReader nodeReader)
        {
            if (_modelMeta != null && nodeReader is JNodeReader jNodeReader)
            {
                jNodeReader.ParseFloatByDefault();
            }
        }

        private bool IsDecimalType(INodeReader nodeReader, int nodeIndex)
        {
            // The property name comes from the current node name, or from the reader's own name
            // when that is blank.
            var propertyName = string.IsNullOrWhiteSpace(nodeReader.CurrentNodeName) ?
                           nodeReader.Name : nodeReader.CurrentNodeName;

            if (_modelMeta != null && !string.IsNullOrWhiteSpace(propertyName))
            {
                var propertyMeta = GetPropertyMeta(nodeIndex, propertyName);

                if (propertyMeta != null)
                {
                    if (propertyMeta.DataType == typeof(decimal) ||
                            propertyMeta.DataType == typeof(decimal?))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
