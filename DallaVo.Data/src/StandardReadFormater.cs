/*
 * Base reader for the standard exchange format. The constructor checks the header nodes version,
 * platform and mapping-method in that order, then asks the derived class for the store node and
 * reads the store's name. GetMetaColumns is meant to be called next: it reads one node ahead and,
 * when that node is not meta-columns, sets _isPrev to show it was read but not consumed. Derived
 * classes read rows and child windows from _store. MoveNext and MoveNextValue require an expected
 * node name at each step and throw FormatException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal abstract class StandardReadFormater<TModel> : IDwDataReadFormater<TModel>
    {
        protected const string VERSION = "version";
        protected const string PLATFORM = "platform";
        protected const string MAPPING_METHOD = "mapping-method";
        protected const string META_COLUMNS = "meta-columns";
        /// <summary>
        /// STORE_NAME and COLUMN_NAME share the value "name" but are read at different levels: the
        /// store and each column.
        /// </summary>
        protected const string STORE_NAME = "name";
        protected const string COLUMN_NAME = "name";
        protected const string COLUMN_INDEX = "index";
        protected const string COLUMN_DATATYPE = "datatype";
        protected const string COLUMN_NULLABLE = "nullable";
        /// <summary>
        /// The only format version accepted, set to 1 in the constructor.
        /// </summary>
        protected readonly double _version;
        protected readonly string _identity;
        protected readonly INodeReader _store;
        protected readonly DataFormatSetting _setting;
        protected readonly IModelMeta _modelMeta;
        /// <summary>
        /// Meta columns keyed by column name; later reads add to this same dictionary.
        /// </summary>
        protected IDictionary<string, MetaColumn> _metaColumns;
        /// <summary>
        /// True when GetMetaColumns read a node that was not meta-columns, so the store's current
        /// node has been read ahead.
        /// </summary>
        protected bool _isPrev;
        protected abstract INodeReader GetStore(INodeReader root);
        public abstract IEnumerable<IModelEntry<TModel>> GetModelEntries(DwBuffer rowsType);
        public abstract IEnumerable<IModelEntry<TModel>> GetModelEntries();
        public abstract IDictionary<string, string> GetDwChilds();
        public string Name { get; protected set; }

        public FormatType Type => FormatType.Standard;
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public StandardReadFormater(INodeReader root, IModelMeta modelMeta, DataFormatSetting setting)
        {
            _version = 1;
            _metaColumns = new Dictionary<string, MetaColumn>();
            // _setting and _version must be assigned before Init, because parsing the version and
            // the mapping method uses them.
            _setting = setting;
            _modelMeta = modelMeta;
            _store = Init(root);
        }

        public IDictionary<string, MetaColumn> GetMetaColumns()
        {
            // At the end of the store there are no meta columns and null is returned.
            if (_store.IsEnd)
                return null;

            if (_store.Read())
            {
                if (_store.CurrentNodeName != META_COLUMNS)
                {
                    _isPrev = true;
                    return null;
                }

                var columns = _store.ReadAsNode();
                while (columns.Read())
                {
                    var metaColumn = ReadMetaColumn(columns.ReadAsNode());

                    // A repeated column name replaces the earlier entry instead of throwing.
                    if (_metaColumns.ContainsKey(metaColumn.Name))
                        _metaColumns[metaColumn.Name] = metaColumn;
                    else
                        _metaColumns.Add(metaColumn.Name, metaColumn);
                }

                return _metaColumns;
            }

            return null;
        }

        protected virtual INodeReader Init(INodeReader root)
        {
            // The header must appear in the order version, platform, mapping-method; a different
            // name at any step throws FormatException.
            var versionNode = MoveNextValue(root, VERSION);
            this.ParseVersion(versionNode.ValueReader);

            var platformNode = MoveNextValue(root, PLATFORM);
            this.ParsePlatform(platformNode.ValueReader);

            var mappingMethodNode = MoveNextValue(root, MAPPING_METHOD);
            this.ParseMappingMethod(mappingMethodNode.ValueReader);

            INodeReader store = GetStore(root);
            // The first node inside the store must be its name.
            var nameNode = MoveNextValue(store, STORE_NAME);
            this.Name = nameNode.ValueReader.ToString();

            return store;
        }

        private MetaColumn ReadMetaColumn(INodeReader column)
        {
            MetaColumn metaColumn = new MetaColumn();

            // Each column's fields must come in the order name, index, datatype, nullable.
            var columnNode = MoveNextValue(column, COLUMN_NAME);
            metaColumn.Name = columnNode.ValueReader.ToString();

            columnNode = MoveNextValue(column, COLUMN_INDEX);
            metaColumn.Index = columnNode.ValueReader.ToInt32().Value;

            columnNode = MoveNextValue(column, COLUMN_DATATYPE);
            metaColumn.DataType = columnNode.ValueReader.ToString();

            columnNode = MoveNextValue(column, COLUMN_NULLABLE);
            metaColumn.Nullable = columnNode.ValueReader.ToBoolean().Value;

            // Moves the column reader one more node, past the nullable field.
            column.Read();

            return metaColumn;
        }

        /// <exception cref="FormatException"></exception>
        private void ParseVersion(IValueReader node)
        {
            // The version must equal 1 exactly, e.g. 1.0 passes and 1.1 throws.
            if (_version != node.ToDouble().Value)
                throw new FormatException($"Version invalid!");
        }

        private void ParsePlatform(IValueReader node)
        {
            string platform = node.ToString();
        }

        private void ParseMappingMethod(IValueReader node)
        {
            // The mapping method from the data is used only when the setting has not specified
            // one, and it is written into the caller's setting object.
            if (!_setting.IsSpecifyMappingMethod)
                _setting.MappingMethod = (MappingMethod)node.ToInt32();
        }

        /// <exception cref="FormatException"></exception>
        protected void Check(params string[] expected)
        {
            // The current node name is lowercased before the match, so expected names must be
            // passed in lowercase.
            if (!expected.Contains(_store.CurrentNodeName.ToLower()))
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
        }

        /// <exception cref="FormatException"></exception>
        protected void MoveNext(INodeReader node, params string[] expected)
        {
            // Fails both when no node is left and when the next node has an unexpected name.
            if (!node.Read() || !expected.Contains(node.CurrentNodeName.ToLower()))
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
        }

        /// <exception cref="FormatException"></exception>
        protected INodeReader MoveNextValue(INodeReader node, params string[] expected)
        {
            MoveNext(node, expected);
            // When the matched node is not a plain value, its first child is read and that inner
            // reader is returned, so callers must use the returned reader's ValueReader.
            if (node.CurrentNodeType != DataNodeType.Value)
            {
                node = node.ReadAsNode();
                if (!node.Read())
                    throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
            }

            return node;
        }
    }
}
