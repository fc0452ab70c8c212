/*
 * Looks up the table column whose ID matches a drawn column, reaching the table through the
 * column's expression manager; a missing manager yields null.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    public static class DwExtensions
    {
        public static IDwColumn? GetTableColumn(this IDwoColumn column)
        {
            var dwo = ((DwoColumn)column);
            return ((DwExpressionManager?)dwo.ExprManager)?.DwMeta.DataWindow.Table.FindColumnById(column.ID);
        }

        public static IDwReadOnlyColumn? GetTableColumn(this IDwoReadOnlyColumn column)
        {
            return GetTableColumn((IDwoColumn)column);
        }
    }
}
