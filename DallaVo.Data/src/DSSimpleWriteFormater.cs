using System;
using System.Collections.Generic;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DSSimpleWriteFormater<TModel> : SimpleWriteFormater<TModel>, IDwDataWriteFormater<TModel>
    {
        public DSSimpleWriteFormater(INodeWriter writer, IModelMeta modelMeta, IEnumerable<string> ignoreProperties) : base(writer, modelMeta, ignoreProperties)
        {
        }

        /// <summary>
        /// Writes each child as raw data, with its outer brackets stripped; null values would throw
        /// on StartsWith.
        /// </summary>
        public void WriteDwChilds(IDictionary<string, string> childs)
        {
            foreach (var item in childs)
            {
                // Only the single outer bracket pair is removed; for example "[[1,2]]" becomes
                // "[1,2]".
                var value = item.Value.StartsWith("[", StringComparison.Ordinal) && item.Value.EndsWith("]", StringComparison.Ordinal)
                    ? item.Value.Substring(1, item.Value.Length - 2)
                    : item.Value;

                // Children that are empty after trimming are left out of the output.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _writer.WriteAsValue(item.Key).WriteRawValue(value);
                }
            }
        }

        /// <summary>
        /// The simple format has a single row list, so the buffer type is ignored.
        /// </summary>
        public void WriteRows(DwBuffer rowsType, IEnumerable<IModelEntry<TModel>> rows)
        {
            base.WriteRows(rows);
        }
    }
}
