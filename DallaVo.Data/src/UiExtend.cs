using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Expressions;
using System;
using System.Drawing;

namespace DallaVo.Data
{
    /// <summary>
    /// Runtime helpers callable from report expressions; many return fixed placeholder values (0,
    /// -1, empty, default) instead of computing anything.
    /// </summary>
    static class UiExtend
    {
        /// <summary>
        ///  To get row sum, need put in compute function to sum for row
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"></param>
        /// <param name="forQuery"></param>
        /// <returns></returns>
        public static double CrosstabSum(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Page number you are viewing in Web. Not supported for RichTextEdit.
        /// </summary>
        /// <param name="dataStore"></param>
        public static int Page(IDataStoreBase dataStore) => -1;
        /// <summary>
        /// 	Number of pages of Web display.
        /// </summary>
        /// <param name="dataStore"></param>
        /// <returns></returns>
        public static int PageCount(IDataStoreBase dataStore) => -1;
        /// <summary>
        /// True if the row was newly inserted in the database.
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool IsRowNew(IDataStoreBase dataStore, IDwRow row)
            => row.State == ModelState.New || row.State == ModelState.NewModified;
        /// <summary>
        /// True if the data in the row has changed before or after updated
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool IsRowModified(IDataStoreBase dataStore, IDwRow row) 
        {
            // A deleted row reports Deleted, so its pre-deletion state is read from the delete
            // buffer to tell whether it had been changed before removal.
            var state = row.State;
            if(state == ModelState.Deleted)
            {
                // Requires the concrete DataStoreBase; any other IDataStoreBase implementation
                // fails the cast.
                IDwDataBuffer buffer = ((DataStoreBase)dataStore).DataSource.Buffer.Delete;
                int rowPos = buffer.IndexOf(row);
                state = buffer.GetRowOriginalState(rowPos);
            }
            return state == ModelState.NewModified || state == ModelState.Modified;
        }
        /// <summary>
        /// 	Returns the "absolute" row number of a row. Absolute row numbers start 
        /// at 1 for the first row and are sequentially increased. 
        /// For example, you might see three groups with the following absolute row numbers:
        /// • Group 1: Absolute rows 1–8
        /// • Group 2: Absolute rows 9–15
        /// • Group 3: Absolute rows16–26
        /// When a group is collapsed, PowerBuilder looks at the first row
        /// of the group to determine the absolute row
        /// number. For example, if you collapse groups 1 and 2, the absolute
        /// row numbers would be 1, 2, and 3.
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"> The specific row</param>
        /// <returns></returns>
        public static int GetRow(IDataStoreBase dataStore, IDwRow row)
            => dataStore.GetRowFromRowId(row.Id, DwBuffer.Primary);
        /// <summary>
        /// 	Returns the number of rows in the DataStore or DataWindow control.
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"> The specific row</param>
        /// <returns></returns>
        public static int RowCount(IDataStoreBase dataStore, IDwRow row)
            => ((DataStoreBase)dataStore).DataSource.Buffer.Primary.Count;
        /// <summary>
        /// The current row of the data object
        /// </summary>
        /// <param name="dataStore"></param>
        /// <returns></returns>
        public static int CurrentRow(IDataStoreBase dataStore) => dataStore.Index;
        /// <summary>
        /// Not supported
        /// </summary>
        public static string Describe(IDataStoreBase dataStore, IDwRow row , string propertylist)
            => string.Empty;
        /// <summary>
        /// Returns the height of the font used for an object or for a text value
        /// </summary>
        /// <param name="dataStore"></param>
        public static int FontHeight(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            // Touches the raw arguments only to read them; the result is always 0.
            _ = forQuery.RawArgs;
            return 0;
        }
        /// <summary>
        /// Not support
        /// </summary>
        public static bool IsExpanded(IDataStoreBase dataStore, IDwRow row , long currentRow , long groupLevel)
            => false;
        /// <summary>
        /// Returns a Boolean value indicating whether the specified row has been selected
        /// </summary>
        /// <param name="dataStore"></param>
        public static bool IsSelected(IDataStoreBase dataStore, IDwRow currentRow)
            => ((DataStoreBase)dataStore).IndexOfRow(currentRow) == dataStore.Index;
        /// <summary>
        /// Returns the most frequently occurring value of the object's expression. This function can be used in DataWindow expressions but not in calculated fields or the DataStore Expression column.
        /// 
        /// Not be supported
        /// </summary>
        public static object Mode(IDataStoreBase dataStore , [NotBeNull] ForQuery forQuery) => Utils.ChangeType(0, forQuery.SelectorReturnType);
        /// <summary>
        /// Not be supported
        /// </summary>
        public static object Large(IDataStoreBase dataStore, [NotBeNull] ForQuery returnExp , [NotBeNull] ForQuery exp , [NotBeNull] ForQuery forQuery) => 0; 
        /// <summary>
        /// Do not support
        /// </summary>
        /// <param name="dataStore"></param>
        /// <param name="row"></param>
        /// <param name="forQuery"></param>
        /// <returns></returns>
        public static int Pos(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Smallest value for a specified column
        /// </summary>
        /// <param name="forQuery"></param>
        /// <returns></returns>
        public static object Small(IDataStoreBase dataStore, [NotBeNull] ForQuery forQuery) => RalmeLia.Commons.Extensions.DefaultValue(forQuery.SelectorReturnType);
        /// <summary>
        /// Fallback return raw string
        /// </summary>
        /// <param name="forQuery"></param>
        /// <returns></returns>
        public static string Bitmap(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => forQuery.RawArgs;
        /// <summary>
        /// You can use the Avg function in DataWindow expressions, but not in calculated fields or the DataStore Expression column.
        /// You can use Avg in an expression that summarizes a column of data across a crosstab group
        /// </summary>
        public static double CrosstabAvg(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Decimal twins of the crosstab helpers return 0 just like the double versions.
        /// </summary>
        public static decimal CrosstabAvgDec(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Count based on a column or in a Crosstab expression.
        /// </summary>
        public static int CrosstabCount(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Returns the maximum value of the column across the crosstab dimension.
        /// </summary>
        public static double CrosstabMax(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Always returns 0 regardless of data.
        /// </summary>
        public static decimal CrosstabMaxDec(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Returns the minimum value of the column across the crosstab dimension.
        /// </summary>
        public static double CrosstabMin(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Always returns 0 regardless of data.
        /// </summary>
        public static decimal CrosstabMinDec(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Always returns 0; the double version CrosstabSum behaves the same.
        /// </summary>
        public static decimal CrosstabSumDec(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static uint GetPaintDC() => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static short GetPaintRectHeight(IDataStoreBase dataStore, IDwRow row, IDwExpression expression) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static short GetPaintRectWidth(IDataStoreBase dataStore, IDwRow row, IDwExpression expression) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static short GetPaintRectX(IDataStoreBase dataStore, IDwRow row, IDwExpression expression) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static short GetPaintRectY(IDataStoreBase dataStore, IDwRow row, IDwExpression expression) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static int PageAbs(IDataStoreBase dataStore) => 0;
        /// <summary>
        /// Not support
        /// </summary>
        public static int PageAcross(IDataStoreBase dataStore) => -1;
        /// <summary>
        /// Not support
        /// </summary>
        public static int PageCountAcross(IDataStoreBase dataStore) => -1;
        /// <summary>
        /// Not support
        /// </summary>
        public static string Paint(IDataStoreBase dataStore) => string.Empty;
        /// <summary>
        /// Not support
        /// </summary>
        public static void RichText(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) {}
        /// <summary>
        /// Not support
        /// </summary>
        public static void RichTextFile(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) { }
        /// <summary>
        /// Not be support
        /// </summary>
        public static int RowHeight(IDataStoreBase dataStore, IDwRow row) => -1;
        /// <summary>
        /// Not support
        /// </summary>
        public static void StripRTF(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery) { }
    }
}
