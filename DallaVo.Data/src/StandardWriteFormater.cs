/*
 * Base writer for the standard exchange format. The constructor writes version, platform and the
 * mapping method, then gets the store writer from the derived class; WriteName, WriteMetaColumns,
 * the row methods and WriteEnd all write to that store. WriteMetaColumns fills _properties, and
 * only those properties are written for each row, so it has to run before rows are written.
 * WriteEnd closes two object levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal abstract class StandardWriteFormater<TModel> : IDwDataWriteFormater<TModel>
    {
        protected const string VERSION = "version";
        protected const string PLATFORM = "platform";
        protected const string MAPPING_METHOD = "mapping-method";
        protected const string STORE_NAME = "name";
        protected const string META_COLUMNS = "meta-columns";
        protected const string META_ROWS = "meta-column";
        protected const string COLUMN_NAME = "name";
        protected const string COLUMN_INDEX = "index";
        protected const string COLUMN_DATATYPE = "datatype";
        protected const string COLUMN_NULLABLE = "nullable";
        protected const string ROWS_STATUS = "row-status";
        protected const string ROWS_COLUMNS = "columns";
        protected const string ROWS_NAME = "row";
        protected const string CURRENT_VALUE = "currentValue";
        protected const string COLUMN_STATE = "status";
        protected const string ORIGINAL_VALUE = "originalValue";
        protected readonly INodeWriter _writer;
        protected readonly IModelMeta _modelMeta;
        protected readonly ICollection<string> _properties;
        protected readonly ISet<string> _ignoreProperties;
        protected readonly string _modelName;
        protected readonly MappingMethod _mappingMethod;
        /// <summary>
        /// Written as 1.0, which the standard reader's exact check against 1 accepts.
        /// </summary>
        private readonly float _version = 1.0f;
        private readonly string _platform = "C#";
        public abstract void WriteDwChilds(IDictionary<string, string> childs);
        public abstract void WriteRows(IEnumerable<IModelEntry<TModel>> rows);
        public abstract void WriteRows(DwBuffer rowsType, IEnumerable<IModelEntry<TModel>> rows);
        protected abstract INodeWriter GetStoreWriter(INodeWriter writer);
        protected abstract void WriteMappingMethod(INodeWriter writer);
        /// <summary>
        /// _mappingMethod is assigned before Init, which calls the derived WriteMappingMethod and
        /// GetStoreWriter; _properties and _ignoreProperties are created only after Init.
        /// ignoreProperties must not be null, since the HashSet constructor throws on null.
        /// </summary>
        public StandardWriteFormater(INodeWriter writer, IModelMeta modelMeta, IEnumerable<string> ignoreProperties, DataFormatSetting setting)
        {
            _modelMeta = modelMeta;
            // Without a setting the mapping method keeps its enum default.
            if (setting != null)
                _mappingMethod = setting.MappingMethod;

            _writer = Init(writer);
            _properties = new List<string>();
            _ignoreProperties = new HashSet<string>(ignoreProperties);
            _modelName = typeof(TModel).Name ?? ROWS_NAME;
        }

        public override string ToString()
        {
            return _writer.ToString();
        }

        public void WriteName(string name)
        {
            _writer.WriteAsValue(STORE_NAME).WriteValue(name);
        }

        public void WriteMetaColumns(int startProperty, int endProperty)
        {
            // Filters on ordinal position in Index order, not on column.Index; a negative end
            // means no upper bound. Example: start 1 and end 2 over four properties keep the
            // second and third.
            bool FilterColumn(int index) => index >= startProperty && (endProperty < 0 || index <= endProperty);

            if (_modelMeta == null)
                return;

            var columnsWriter = _writer.WriteAsArray(META_COLUMNS);
            int i = 0;

            foreach (var column in _modelMeta.Properties.OrderBy(x => x.Index))
            {
                // The position counter advances before the ignore test, so ignored columns still
                // take a position.
                if (!FilterColumn(i++))
                    continue;

                if (_ignoreProperties != null && _ignoreProperties.Contains(column.Name))
                    continue;

                // Each call appends here, so calling WriteMetaColumns twice lists properties
                // twice.
                _properties.Add(column.Name);

                var columnWriter = columnsWriter.WriteAsObject(META_ROWS);
                // A nullable value type is written as its underlying type, e.g. int? becomes
                // System.Int32; nullability goes in its own field.
                string type = (column.DataType.IsNullable()) ? Nullable.GetUnderlyingType(column.DataType).FullName : column.DataType.FullName;
                columnWriter.WriteAsValue(COLUMN_NAME).WriteValue(column.Name);
                columnWriter.WriteAsValue(COLUMN_INDEX).WriteValue(column.Index);
                columnWriter.WriteAsValue(COLUMN_DATATYPE).WriteValue(type);
                // Only an explicit false writes 0; true or no value writes 1.
                columnWriter.WriteAsValue(COLUMN_NULLABLE).WriteValue(column.IsNullable != false ? 1 : 0);
                columnWriter.WriteEndObject();
            }

            columnsWriter.WriteEndArray();
        }

        public void WriteEnd()
        {
            // Closes two object levels on _writer.
            _writer.WriteEndObject();
            _writer.WriteEndObject();
        }

        protected void WriteStandardRows(string rowName, IEnumerable<IModelEntry<TModel>> rows, short startColumn = -1, short endColumn = -1)
        {
            // Each row is an object named after the model type, holding row-status as the integer
            // ModelState and a columns object.
            var rowsWriter = _writer.WriteAsArray(rowName);

            foreach (var row in rows)
            {
                var rowWriter = rowsWriter.WriteAsObject(_modelName);

                rowWriter.WriteAsValue(ROWS_STATUS).WriteValue((int)row.ModelState);
                var columnsWriter = rowWriter.WriteAsObject(ROWS_COLUMNS);

                WriteStandardColumns(row, columnsWriter);

                columnsWriter.WriteEndObject();
                rowWriter.WriteEndObject();
            }

            rowsWriter.WriteEndArray();
        }

        /// <summary>
        /// Every listed property gets its current value; only Modified properties also get their
        /// status and original value.
        /// </summary>
        protected void WriteStandardColumns(IModelEntry<TModel> row, INodeWriter columnsWriter)
        {
            foreach (string property in _properties)
            {
                if (_ignoreProperties != null && _ignoreProperties.Contains(property))
                    continue;

                object value = row.GetCurrentValue(property);
                var columnWriter = columnsWriter.WriteAsArray(property);

                if (property.GetType().IsNullable() && value == null)
                    columnWriter.WriteAsValue(CURRENT_VALUE).WriteNull();
                else
                    columnWriter.WriteAsValue(CURRENT_VALUE).WriteValue(value);

                PropertyState state = row.GetPropertyState(property);
                if (state == PropertyState.Modified)
                {
                    columnWriter.WriteAsValue(COLUMN_STATE).WriteValue(state);

                    object originalData = row.GetOriginalValue(property);
                    columnWriter.WriteAsValue(ORIGINAL_VALUE).WriteValue(originalData);
                }

                columnWriter.WriteEndArray();
            }
        }

        /// <summary>
        /// Writes the header in the order version, platform, mapping method, which is the order the
        /// standard reader requires.
        /// </summary>
        protected INodeWriter Init(INodeWriter writer)
        {
            writer.WriteAsValue(VERSION).WriteValue(_version);
            writer.WriteAsValue(PLATFORM).WriteValue(_platform);
            WriteMappingMethod(writer);

            return GetStoreWriter(writer);
        }

        /// <exception cref="NotSupportedException"></exception>
        public virtual void WriteRow(IModelEntry<TModel> modelEntry)
        {
            // Single-row writing is not supported unless a derived class overrides it.
            throw new NotSupportedException();
        }
    }
}
