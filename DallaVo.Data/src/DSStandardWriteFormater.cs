/*
 * Writes the standard layout that DSStandardReadFormater reads. The store writer opens a
 * "dataobject" object, each buffer's rows go under their own tag, and child values go under
 * "dwchilds". The tag strings must match the read side's constants, or written data can no longer
 * be read back.
 */
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DSStandardWriteFormater<TModel> : StandardWriteFormater<TModel>
    {
        protected const string DATAOBJECT = "dataobject";
        protected const string PRIMARY_ROWS = "primary-rows";
        protected const string FILTER_ROWS = "filter-rows";
        protected const string DELETE_ROWS = "delete-rows";
        protected const string DW_CHILDS = "dwchilds";

        public DSStandardWriteFormater(INodeWriter writer, IModelMeta modelMeta, IEnumerable<string> ignoreProperties,
            DataFormatSetting setting) : base(writer, modelMeta, ignoreProperties, setting)
        {
        }

        public override void WriteRows(IEnumerable<IModelEntry<TModel>> rows)
        {
            WriteRows(DwBuffer.Primary, rows);
        }

        public override void WriteRows(DwBuffer rowsType, IEnumerable<IModelEntry<TModel>> rows)
        {
            string rowTag = GetRowName(rowsType);
            WriteStandardRows(rowTag, rows);
        }

        public override void WriteDwChilds(IDictionary<string, string> childs)
        {
            // Values are written raw rather than as quoted strings, matching the reader's
            // ReadAsRaw. A null dictionary makes the foreach throw before the object is closed.
            INodeWriter childsWriter = _writer.WriteAsObject(DW_CHILDS);
            foreach (var child in childs)
            {
                childsWriter.WriteAsValue(child.Key).WriteRawValue(child.Value);
            }
            childsWriter.WriteEndObject();
        }

        /// <summary>
        /// Any buffer other than Filter or Delete maps to "primary-rows", the same fallback the
        /// reader uses.
        /// </summary>
        private string GetRowName(DwBuffer rowsType)
        {
            switch (rowsType)
            {
                case DwBuffer.Filter:
                    return FILTER_ROWS;
                case DwBuffer.Delete:
                    return DELETE_ROWS;
                default:
                    return PRIMARY_ROWS;
            }
        }

        protected override INodeWriter GetStoreWriter(INodeWriter writer)
        {
            return writer.WriteAsObject(DATAOBJECT);
        }

        /// <summary>
        /// The mapping method is stored as its integer enum value under the MAPPING_METHOD key.
        /// </summary>
        protected override void WriteMappingMethod(INodeWriter writer)
        {
            writer.WriteAsValue(MAPPING_METHOD).WriteValue((int)_mappingMethod);
        }
    }
}
