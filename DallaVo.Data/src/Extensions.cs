/*
 * Computes aggregate, statistical and lookup values for a data store, relative to one row. Most
 * query methods build ForQueryOptions from the store, the row and the query. Those options give a
 * row source, a predicate that filters it and a selector that reads a value from each row, and a
 * LINQ aggregate then runs over the filtered values. Derived figures reuse the simpler methods:
 * CumulativePercent and Percent divide by Sum, VarP subtracts Avg, and StDevP takes the square
 * root of VarP. GetText and LookUpDisplay read a row's column instead, and LookUpDisplay turns a
 * stored value into its display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Antlr4.Runtime.Misc;
using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    /// <summary>
    /// Each query method rebuilds its ForQueryOptions on every call, and nothing is cached between
    /// calls, so methods that call Sum or Avg build the options more than once.
    /// </summary>
    internal static class ForQueryExtend
    {
        /// <summary>
        /// Count applies only the predicate and never calls the selector.
        /// </summary>
        public static int Count(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Count(options.Predicate);
        }

        /// <summary>
        /// FirstOrDefault over object values gives null when no row passes the predicate; Last
        /// behaves the same way.
        /// </summary>
        public static object First(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).Select(options.Selector).FirstOrDefault();
        }

        public static object Last(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).Select(options.Selector).LastOrDefault();
        }

        public static object Max(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).Max(options.Selector);
        }

        public static object Min(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).Min(options.Selector);
        }

        public static object Sum(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).AsQueryable().Sum(options.Selector, forQuery.SelectorReturnType);
        }

        public static object Avg(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);
            return options.Source.Where(options.Predicate).AsQueryable().Average(options.Selector, forQuery.SelectorReturnType);
        }

        /// <summary>
        /// The value of the given row sets the threshold, and only filtered rows whose value is
        /// strictly greater are summed. With values 3, 5 and 8 and a row value of 5, only 8 is
        /// added, which gives 8. A null row value gives 0 without scanning the source.
        /// </summary>
        public static double CumulativeSum(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);

            var selector = options.Selector;
            dynamic value = selector(row);
            if (value == null)
            {
                return 0;
            }

            bool any(IDwRow x) => selector(x) > value;
            Func<IDwRow, bool> fun = any;
            return options.Source
                .Where(x => options.Predicate(x) && fun(x))
                .Sum(selector, forQuery.SelectorReturnType).ToDouble();
        }

        /// <summary>
        /// Divides CumulativeSum by the filtered total and scales by 100, so 8 out of a total of 16
        /// gives 50. A total of zero follows double division and gives infinity or NaN.
        /// </summary>
        public static double CumulativePercent(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var sum = Sum(dataStore, row, forQuery);
            return CumulativeSum(dataStore, row, forQuery) / sum.ToDouble() * 100;
        }

        /// <summary>
        /// The numerator comes from the store's CurrentRow, or from the last source row when there
        /// is no current row, and it does not pass through the predicate. The result is a fraction
        /// rather than a percentage: a value of 5 over a sum of 20 gives 0.25. A null value gives
        /// NaN.
        /// </summary>
        public static object Percent(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);

            var currentRow = ((DataStoreBase)dataStore).CurrentRow ?? options.Source.LastOrDefault();
            var value = new List<IDwRow>
            {
                currentRow
            }.Select(options.Selector).FirstOrDefault();
            if (value == null)
            {
                return double.NaN;
            }

            // Decimal values stay in decimal arithmetic so that the division keeps decimal
            // precision; any other value is converted to double.
            if (value.IsDecimal(out decimal result))
            {
                return result / (decimal)Sum(dataStore, row, forQuery);
            }

            return value.ToDouble() / Sum(dataStore, row, forQuery).ToDouble();
        }

        public static object Median(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);

            // Duplicates are kept and the values are sorted before the middle is picked, so
            // 1, 2, 2, 9 counts as four values and gives 2.
            var items = options.Source.Where(options.Predicate).Select(options.Selector).OrderBy(x => x).ToList();

            var count = items.Count;
            // An empty filtered set returns -1, not null.
            if (count <= 0)
            {
                return -1;
            }

            var odd = count % 2 == 1;
            if (odd)
            {
                return items[count / 2];
            }

            // For two values, the special case picks indexes 0 and 1, which is the same as the
            // general formula. The two middle values are added and halved with dynamic arithmetic
            // and then converted back to the left value's type. Int values 1, 2, 3, 9 therefore
            // give 2 through integer division, while doubles give 2.5.
            var left = items[count == 2 ? 0 : (count / 2) - 1];
            var right = items[count == 2 ? 1 : (count / 2)];
            return RalmeLia.Commons.Utils.ChangeType(((dynamic)left + (dynamic)right) / 2, left.GetType());
        }

        public static double StDevP(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            return Math.Sqrt(VarP(dataStore, row, forQuery).ToDouble());
        }

        /// <summary>
        /// Population variance is the mean of squared deviations from Avg, divided by the row count
        /// rather than count minus one. Values 2 and 4 have a mean of 3 and squared deviations of 1
        /// and 1, which gives 2 / 2 = 1.
        /// </summary>
        public static object VarP(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            var options = ForQueryOptions.Create(dataStore, row, forQuery);

            // The deviations use every row, like the average from Avg, so repeated values count
            // in both the mean and the sum.
            var items = options.Source.Where(options.Predicate).Select(options.Selector).ToList();
            var avg = Avg(dataStore, row, forQuery);

            // The decimal branch is taken when Avg returns a decimal, and each item is then cast
            // to decimal. Otherwise Math.Pow works on doubles.
            if (avg.IsDecimal(out decimal _avg))
            {
                return items.Sum(x => ((decimal)x - _avg) * ((decimal)x - _avg)) / items.Count;
            }

            return items.Sum(x => Math.Pow((x.ToDouble()) - avg.ToDouble(), 2)) / items.Count;
        }

        public static object StDev(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            return Math.Sqrt(Var(dataStore, row, forQuery).ToDouble());
        }

        public static object Var(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            return -1;
        }

        /// <summary>
        /// Returns the row's value for the column that owns the expression. A missing row,
        /// expression or parent, or a parent that is not a column, gives an empty string. A null
        /// cell gives null.
        /// </summary>
        public static string GetText(IDataStoreBase dataStore, IDwRow row, IDwExpression expression)
        {
            if (row != null && expression != null && expression.Parent != null)
            {
                if (expression.Parent is IDwColumn column)
                {
                    return row.GetValue(column.Name)?.ToString();
                }
            }

            return string.Empty;
        }

        public static string LookUpDisplay(IDataStoreBase dataStore, IDwRow row, [NotBeNull] ForQuery forQuery)
        {
            // An argument such as "#3" names a column by its numeric id, and the id is replaced by
            // that column's name before any lookup.
            var args = forQuery.RawArgs;
            if (args.Trim().StartsWith("#"))
            {
                if (short.TryParse(args.TrimStart('#'), out var id))
                {
                    args = dataStore.DwMeta.DataWindow.Table.FindColumnById(id)?.Name;
                }
            }

            // The value, the column's value list and its metadata are all read with the resolved
            // name before the null check.
            var value = row.GetValue(args);
            var values = dataStore.DwMeta.DataWindow.Table.FindColumn(args).Values;
            var columnMeta = dataStore.DwMeta.Columns[args];
            if (value == null)
            {
                return "";
            }

            // A drop-down data window edit style resolves the display text through the child store
            // attached to the column. Other styles fall through to the column's value list.
            if (columnMeta.Edit.Style == DwEditStyle.Dddw)
            {
                var childDataStore = (DataStoreBase)dataStore.GetChild(args);

                // String values are quoted in the filter expression and others are written bare,
                // so the child filter compares on the data column's own type. A string holding an
                // apostrophe goes in double quotes, as a literal keeps a ~' escape as written.
                var expr = (value.GetType() == typeof(string))
                    ? (((string)value).Contains('\'') ? $"{columnMeta.Dddw.DataColumn} = \"{value}\"" : $"{columnMeta.Dddw.DataColumn} = '{value}'")
                    : $"{columnMeta.Dddw.DataColumn} = {value}";

                // The filter is compiled with the child store's expression manager, so column
                // names resolve against the child's columns.
                var lambda = ((DwMeta)childDataStore.DwMeta).ExprManager.Eval.Compile(expr);
                // This scans the child's primary buffer from index 0 across all its rows for the
                // first row the compiled filter accepts. A negative index means no row matched.
                var index =
                    childDataStore.DataSource.Buffer.GetDataBuffer(DwBuffer.Primary).FindIndexByRow((IDwRow dwRow) =>
                        (bool)lambda(childDataStore, dwRow), 0,
                        childDataStore.DataSource.Buffer.Primary.Count);
                return (index < 0) ? "" : childDataStore.GetItem<object>(index, columnMeta.Dddw.DisplayColumn)?.ToString() ?? "";
            }

            if (values != null && values.Any())
            {
                // The value list is keyed by the value's string form, so a stored "A" with an
                // entry mapping "A" to "Active" returns "Active". A value missing from the list
                // gives an empty string.
                if (values.TryGetValue(value?.ToString(), out var display))
                {
                    return display;
                }
            }

            return "";
        }
    }

    public class GraphExtend
    {
        public static string Gr_Title(IDwExpression expr) => string.Empty;
        public static string Gr_GraphType(IDwExpression expr) => string.Empty;
        public static string Gr_CategoryAxisLabel(IDwExpression expr) => string.Empty;
        public static string Gr_Category(IDwExpression expr) => string.Empty;
        public static string Gr_ValuesAxisLabel(IDwExpression expr) => string.Empty;
        public static string Gr_Value(IDwExpression expr) => string.Empty;
        public static string Gr_SumForGraph(IDwExpression expr) => string.Empty;
        public static string Gr_SeriesPercentOfGraph(IDwExpression expr) => string.Empty;
        public static string Gr_Series(IDwExpression expr) => string.Empty;
        public static string Gr_PercentOfSeries(IDwExpression expr) => string.Empty;
        public static string Gr_PercentOfGraph(IDwExpression expr) => string.Empty;
        public static string Gr_CategoryNumber(IDwExpression expr) => string.Empty;
        public static string Gr_SeriesNumber(IDwExpression expr) => string.Empty;
        public static string Gr_CategoryCount(IDwExpression expr) => string.Empty;
        public static string Gr_SeriesCount(IDwExpression expr) => string.Empty;
        public static string Gr_CategoryPercentOfGraph(IDwExpression expr) => string.Empty;
        public static string Gr_SumForCategory(IDwExpression expr) => string.Empty;
        public static string Gr_SumForSeries(IDwExpression expr) => string.Empty;
        public static string Gr_PercentOfCategory(IDwExpression expr) => string.Empty;
        public static string Gr_SeriesAxisLabel(IDwExpression expr) => string.Empty;
    }
}
