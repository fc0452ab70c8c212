/*
 * Writes a model store as a "modelstore" object with its rows under a "rows" key, matching the
 * names MSStandardReadFormater looks for. Only primary-buffer rows are written, and child entries
 * are ignored.
 */
using System.Collections.Generic;

using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class MSStandardWriteFormater<TModel> : StandardWriteFormater<TModel>
    {
        protected const string ROWS = "rows";
        protected const string MODELSTORE = "modelstore";

        public MSStandardWriteFormater(INodeWriter writer
            , IModelMeta modelMeta
            , IEnumerable<string> ignoreProperties
            , DataFormatSetting setting)
            : base(writer, modelMeta, ignoreProperties, setting)
        {
        }

        public override void WriteDwChilds(IDictionary<string, string> childs)
        {
        }

        public override void WriteRows(DwBuffer rowsType, IEnumerable<IModelEntry<TModel>> rows)
        {
            // Rows from any other buffer are dropped without output.
            if (DwBuffer.Primary != rowsType) return;

            base.WriteStandardRows(ROWS, rows, -1, -1);
        }

        public override void WriteRows(IEnumerable<IModelEntry<TModel>> rows)
        {
            // Routes the buffer-less overload to the primary buffer, so both paths share the same
            // filtering.
            this.WriteRows(DwBuffer.Primary, rows);
        }

        protected override INodeWriter GetStoreWriter(INodeWriter writer)
        {
            return writer.WriteAsObject(MODELSTORE);
        }

        protected override void WriteMappingMethod(INodeWriter writer)
        {
            // The mapping method is written as its integer enum value.
            writer
                .WriteAsValue(MAPPING_METHOD)
                .WriteValue((int)_mappingMethod);
        }
    }
}
