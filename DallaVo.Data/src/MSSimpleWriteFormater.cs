/*
 * Adapts the simple write formatter to the data-window writer interface: child entries are
 * dropped, and rows from any buffer kind are written through the base row writer.
 */
using System.Collections.Generic;

using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class MSSimpleWriteFormater<TModel> : SimpleWriteFormater<TModel>, IDwDataWriteFormater<TModel>
    {
        public MSSimpleWriteFormater(INodeWriter writer, IModelMeta modelMeta, IEnumerable<string> ignoreProperties)
            : base(writer, modelMeta, ignoreProperties)
        {
        }

        public void WriteDwChilds(IDictionary<string, string> childs)
        { }

        public void WriteRows(DwBuffer rowsType, IEnumerable<IModelEntry<TModel>> rows)
        {
            base.WriteRows(rows);
        }
    }
}
