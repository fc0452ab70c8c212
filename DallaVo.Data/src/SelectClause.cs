/*
 * Holds a SELECT clause's items; a null list becomes an empty one, so construction never leaves
 * SelectList null.
 */
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class SelectClause : ISelectClause
    {
        public SelectClause(IReadOnlyList<ISelectItem> items = null)
        {
            SelectList = items ?? new List<ISelectItem>();
        }

        public IReadOnlyList<ISelectItem> SelectList { get; set; }
    }
}
