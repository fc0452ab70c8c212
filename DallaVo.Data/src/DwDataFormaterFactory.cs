/*
 * Builds read and write formatters for the supported text layouts. On reading, an array root means
 * a simple layout. Any other root must start with an "identity" node whose value selects the DS or
 * MS standard reader. On writing, simple formats open a named array and standard formats open a
 * "root" object and write the identity value first, which is what lets the reader tell the layouts
 * apart. Row-level variants either reshape a single JSON object or XML fragment into an array, or
 * require an array, before reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataFormaterFactory
    {
        /// <summary>
        /// Name of the node that must come first in a standard document.
        /// </summary>
        const string IDENTITY = "identity";
        /// <summary>
        /// Marker values written by GetWriteFormater and matched in GetStandardFormater; both sides
        /// must use the same strings.
        /// </summary>
        const string DS_INDENTITY = "70c86603-983b-4bd9-adbc-259436e43cbd";
        const string MS_INDENTITY = "6476d6ed-1e62-4441-a5bb-9a6ac62d0256";

        const string STANDARDROOT = "root";

        public static INodeReader GetDataReader(string raw, DataFormat format)
        {
            return DataFormaterFactory.GetDataReader(raw, format);
        }

        public static INodeWriter GetDataWriter(DataFormat format)
        {
            return DataFormaterFactory.GetDataWriter(format);
        }

        public static IDwDataReadFormater<TModel> GetReadFormater<TModel>(string raw, DataFormat format,
            DataFormatSetting setting = null, bool preserveChanges = false)
        {
            var factory = ModelFactoryFactory.Create<TModel>();
            var modelMeta = factory.GetAccessor().ModelMeta;
            return GetReadFormater<TModel>(raw, modelMeta, format, setting, preserveChanges);
        }

        public static IDwDataReadFormater<object> GetReadFormater(string raw, DataFormat format,
            DataFormatSetting setting = null, bool preserveChanges = false)
        {
            // The cast makes the call bind to the private IModelMeta overload; an uncast null
            // would also fit the IModelFactory overload.
            return GetReadFormater<object>(raw, (IModelMeta)null, format, setting, preserveChanges);
        }

        public static IDwDataReadFormater<TModel> GetReadFormater<TModel>(string raw,
            IModelFactory<TModel> modelFactory, DataFormat format, DataFormatSetting setting = null,
            bool preserveChanges = false)
        {
            var modelMeta = modelFactory.GetAccessor().ModelMeta;
            return GetReadFormater<TModel>(raw, modelMeta, format, setting, preserveChanges);
        }

        public static IDwDataReadFormater<TModel> GetImportRowReadFormater<TModel>(string raw,
            IModelFactory<TModel> modelFactory, DataFormat format)
        {
            // A row must be a single element, so empty input or JSON that already starts with "["
            // is rejected.
            string rawTrim = raw.Trim();
            if (String.IsNullOrWhiteSpace(rawTrim) ||
                (format == DataFormat.Json && rawTrim.StartsWith("[")))
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);

            // For example, {"a":1} becomes [{"a":1}], so the simple reader sees an array of one
            // row.
            if (format == DataFormat.Json)
                rawTrim = "[" + rawTrim + "]";

            if (format == DataFormat.Xml && !String.IsNullOrWhiteSpace(rawTrim))
            {
                // XML rows are wrapped in an ArrayOf<TypeName> root, inserted before the first
                // element that follows any XML declaration.
                string rootTag = "ArrayOf" + typeof(TModel).Name;
                StringBuilder rawBuilder = new StringBuilder(rawTrim);
                int ind = rawTrim.IndexOf("<");
                if (rawTrim.Trim().StartsWith("<?xml", StringComparison.OrdinalIgnoreCase))
                {
                    // For a model named Order, "<?xml version=\"1.0\"?><Order/>" gets the wrapper
                    // inserted at "<Order", giving "<?xml
                    // version=\"1.0\"?><ArrayOfOrder><Order/></ArrayOfOrder>".
                    ind = rawTrim.IndexOf("?>");
                    if (ind > 0)
                        ind = rawTrim.IndexOf("<", ind);
                    else
                    {
                        // Without a closing "?>", the search for the next "<" starts two
                        // characters past the declaration's opening.
                        ind = rawTrim.IndexOf("<?xml", StringComparison.OrdinalIgnoreCase);
                        ind = rawTrim.IndexOf("<", ind + 2);
                    }
                }
                // Text with no "<" after the declaration is left unwrapped.
                if (ind >= 0)
                {
                    rawBuilder.Insert(ind, "<" + rootTag + ">");
                    rawBuilder.Append("</" + rootTag + ">");
                    rawTrim = rawBuilder.ToString();
                }
            }

            var modelMeta = modelFactory.GetAccessor().ModelMeta;
            // The row reader always gets a new default setting.
            return new DSSimpleReadFormater<TModel>(GetDataReader(rawTrim, format), modelMeta,
                new DataFormatSetting());
        }

        public static IDwDataReadFormater<TModel> GetStandardRowReadFormater<TModel>(string raw,
            IModelFactory<TModel> modelFactory, DataFormat format, DataFormatSetting setting = null)
        {
            INodeReader reader = GetDataReader(raw, format);
            // Standard-row import accepts only an array root. The setting is passed on as given
            // and may be null.
            if (reader.NodeType != DataNodeType.Array)
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
            var modelMeta = modelFactory.GetAccessor().ModelMeta;
            return new DSStandardRowReadFormater<TModel>(reader, modelMeta, setting);
        }

        public static IDwDataWriteFormater<object> GetWriteFormater(IDictionary<string, Type> properties,
            DataTextFormat textFormat, DataFormat format, DataFormatSetting setting)
        {
            // An empty property map gives null meta, so no properties are ignored when writing.
            IModelMeta modelMeta = (properties.Any()
                ? ModelFactoryFactory.Create(properties).GetAccessor().ModelMeta
                : null);
            return GetWriteFormater<object>(modelMeta, textFormat, format, setting, null);
        }

        public static IDataWriteFormater<TModel> GetWriteFormater<TModel>(DataTextFormat textFormat, DataFormat format)
        {
            var factory = ModelFactoryFactory.Create<TModel>();
            var modelMeta = factory.GetAccessor().ModelMeta;
            return GetWriteFormater<TModel>(modelMeta, textFormat, format, null, null);
        }

        public static IDwDataWriteFormater<TModel> GetWriteFormater<TModel>(IModelFactory<TModel> modelFactory,
            DataTextFormat textFormat, DataFormat format, DataFormatSetting setting = null,
            string modelName = null)
        {
            IModelMeta modelMeta = modelFactory.GetAccessor().ModelMeta;
            // When no model name is given, the type name is used, which becomes the array name in
            // simple formats.
            return GetWriteFormater<TModel>(modelMeta, textFormat, format, setting, modelName ?? typeof(TModel).Name);
        }

        public static IDwDataWriteFormater<TModel> GetExportRowWriteFormater<TModel>(DataTextFormat textFormat,
            DataFormat format)
        {
            var factory = ModelFactoryFactory.Create<TModel>();
            var modelMeta = factory.GetAccessor().ModelMeta;
            // isWriteArray false writes no enclosing array or root object, which suits a single
            // row. Standard formats still get the identity value.
            return GetWriteFormater<TModel>(modelMeta, textFormat, format, null, null, false);
        }

        #region Private Methods

        private static IDwDataReadFormater<TModel> GetReadFormater<TModel>(string raw, IModelMeta modelMeta,
            DataFormat format, DataFormatSetting setting, bool preserveChanges)
        {
            // The setting is checked against the model meta before the raw text is parsed.
            FormatUtils.CheckImportSetting(setting, modelMeta);
            INodeReader root = GetDataReader(raw, format);
            // An array root means the simple layout; anything else must carry the identity header.
            if (root.NodeType != DataNodeType.Array)
                return GetStandardFormater<TModel>(root, modelMeta, setting ?? new DataFormatSetting(),
                    preserveChanges);
            return new DSSimpleReadFormater<TModel>(root, modelMeta,
                setting ?? new DataFormatSetting());
        }

        private static IDwDataReadFormater<TModel> GetStandardFormater<TModel>(INodeReader root,
            IModelMeta modelMeta, DataFormatSetting setting, bool preserveChanges)
        {
            IDwDataReadFormater<TModel> valReader = null;
            // The identity name is matched case-insensitively through ToLower, and a root that
            // cannot be read at all is also a format error.
            if (!root.Read() ||  root.CurrentNodeName.ToLower() != IDENTITY)
                throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);

            IValueReader identity;
            // The identity may be a plain value, or a node whose first child holds the value.
            if (root.CurrentNodeType != DataNodeType.Value)
            {
                INodeReader node = root.ReadAsNode();
                if (!node.Read())
                    throw new FormatException(RalmeLia.Data.Properties.Resource.IMPORT_INCORRECTDATAFORMAT_EXCEPTION);
                identity = node.ValueReader;
            }
            else
                identity = root.ValueReader;

            switch (identity.ToString())
            {
                case DS_INDENTITY:
                    valReader = new DSStandardReadFormater<TModel>(root, modelMeta, setting, preserveChanges);
                    break;
                case MS_INDENTITY:
                    valReader = new MSStandardReadFormater<TModel>(root, modelMeta, setting);
                    break;
                default:
                    // Any identity other than the two markers is rejected.
                    throw new FormatException("Identity invalid!");
            }
            return valReader;
        }

        private static IDwDataWriteFormater<TModel> GetWriteFormater<TModel>(IModelMeta modelMeta,
            DataTextFormat textFormat, DataFormat format, DataFormatSetting setting = null, string modelName = null,
            bool isWriteArray = true)
        {
            #region Initialize

            INodeWriter writer = GetDataWriter(format);
            IEnumerable<string> ignoreProps = new List<string>();
            if (isWriteArray)
            {
                // Simple formats write a named array; both standard formats write the "root"
                // object.
                writer = (textFormat == DataTextFormat.DSSimple || textFormat == DataTextFormat.MSSimple)
                    ? writer.WriteAsArray(modelName)
                    : writer.WriteAsObject(STANDARDROOT);
            }
            // Skipped if modelMeta is null. Only POCO models drop properties marked to be ignored
            // for the chosen format.
            if (modelMeta != null && typeof(PocoModelMeta).IsAssignableFrom(modelMeta.GetType()))
            {
                ignoreProps = modelMeta.Properties.Where(x =>
                {
                    IPocoProperty pocoProp = (x as IPocoProperty);
                    return pocoProp != null &&
                        ((format == DataFormat.Json && pocoProp.IsJsonIgnore) ||
                        (format == DataFormat.Xml && pocoProp.IsXmlIgnore));
                }).Select(x => x.Name);
            }

            #endregion Initialize

            if (textFormat == DataTextFormat.DSSimple)
                return new DSSimpleWriteFormater<TModel>(writer, modelMeta, ignoreProps);
            if (textFormat == DataTextFormat.MSSimple)
                return new MSSimpleWriteFormater<TModel>(writer, modelMeta, ignoreProps);

            // Every text format other than DSStandard gets the MS marker. A format that matches
            // none of the branches below has its identity written before the final
            // FormatException.
            string identity = textFormat == DataTextFormat.DSStandard ? DS_INDENTITY : MS_INDENTITY;
            writer.WriteAsValue(IDENTITY).WriteValue(identity);

            if (textFormat == DataTextFormat.DSStandard)
                return new DSStandardWriteFormater<TModel>(writer, modelMeta, ignoreProps, setting);
            if (textFormat == DataTextFormat.MSStandard)
                return new MSStandardWriteFormater<TModel>(writer, modelMeta, ignoreProps, setting);

            throw new FormatException();
        }

        #endregion Private Methods
    }
}
