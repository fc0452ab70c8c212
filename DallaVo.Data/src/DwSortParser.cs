/*
 * Converts between sort text and DwSortItem lists through one shared instance. Parse walks the
 * tokens from DefaultSortTokenizer, splits items at top-level commas and collects an expression,
 * an order word and an optional case word for each. ParseItem then turns those words into
 * DwSortOptions. Build writes the items back, separated by spaces, with a short order code after
 * each expression that Parse reads back to the same options.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalmeLia.Data;
// ReSharper disable once CheckNamespace

namespace DallaVo.Data
{
    internal class DwSortParser
    {
        #region Public Methods

        public static IEnumerable<DwSortItem> Parse(string expression, IDwExpressionManager exprManager)
        {
            return Instance.ParseExpression(expression, exprManager);
        }

        public static string Build(IEnumerable<DwSortItem> items)
        {
            return Instance.BuildExpression(items);
        }

        #endregion
        #region Private Methods

        private IEnumerable<DwSortItem> ParseExpression(string expression, IDwExpressionManager exprManager)
        {
            var columns = new List<DwSortItem>();
            var tokenizer = new DefaultSortTokenizer(expression);
            var orders = new List<string>();
            // Order words come from all four lists and case words from the two case lists, and
            // both are matched ignoring case.
            orders.AddRange(_ascs);
            orders.AddRange(_caseascs);
            orders.AddRange(_descs);
            orders.AddRange(_casedescs);
            var caseList = new List<string>();
            caseList.AddRange(_ignorecases);
            caseList.AddRange(_casesensitives);
            while (tokenizer.MoveNext())
            {
                var expr = new StringBuilder();
                var order = "";
                var level = 0;
                var caseStr = string.Empty;
                do
                {
                    // An order word counts only after some expression text, so a leading token
                    // such as 'desc' becomes part of the expression itself.
                    if (orders.Contains(tokenizer.Current, System.StringComparer.OrdinalIgnoreCase) && !string.IsNullOrEmpty(expr.ToString()))
                    {
                        order = tokenizer.Current;
                    }
                    else if (caseList.Contains(tokenizer.Current, System.StringComparer.OrdinalIgnoreCase))
                    {
                        // A case word ends the current item at once.
                        caseStr = tokenizer.Current;
                        break;
                    }
                    else if (tokenizer.Current == "(")
                    {
                        // When an opening parenthesis follows, a pending 'asc' is put back into
                        // the expression text, so it is read as the start of a call and not as an
                        // order.
                        if ("asc".Equals(order, System.StringComparison.OrdinalIgnoreCase))
                        {
                            expr.Append(order);
                            order = "";
                        }

                        expr.Append(tokenizer.Current);
                        level++;
                    }
                    else if (tokenizer.Current == ")")
                    {
                        expr.Append(tokenizer.Current);
                        level--;
                    }
                    else if ((tokenizer.Current == "," && level == 0) ||
                             (!string.IsNullOrWhiteSpace(order) && string.IsNullOrWhiteSpace(tokenizer.Current)))
                    {
                        // Top-level commas separate items, while commas inside parentheses stay in
                        // the expression. After an order word, the next whitespace token also ends
                        // the item.
                        break;
                    }
                    else
                    {
                        expr.Append(tokenizer.Current);
                    }
                } while (tokenizer.MoveNext());

                // With no order word every space is removed from the expression; with one, only
                // the ends are trimmed.
                var exp = string.IsNullOrWhiteSpace(order) ? expr.ToString().Replace(" ", "") : expr.ToString().Trim();
                // Items left empty after that cleanup are dropped. A missing order defaults to
                // 'asc' and a missing case word to 'OrdinalIgnoreCase', which gives an ascending,
                // ignore-case item.
                if (exp.Length > 0)
                {
                    order = string.IsNullOrWhiteSpace(order) ? "asc" : order;
                    caseStr = string.IsNullOrWhiteSpace(caseStr) ? "OrdinalIgnoreCase" : caseStr;
                    var column = this.ParseItem(exp, order.Trim(), caseStr, exprManager);
                    columns.Add(column);
                }
            }

            return columns;
        }

        private string BuildExpression(IEnumerable<DwSortItem> items)
        {
            var builder = new StringBuilder();
            // Skips blank text and puts one space before each piece after the first.
            void appender(string text)
            {
                if (string.IsNullOrWhiteSpace(text)) return;
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                builder.Append(text);
            }
            foreach (var item in items)
            {
                appender(item.DwExpression.Expression);
                // These codes are chosen to parse back: 'A' and 'D' fall in the plain lists and
                // give ignore-case, while 'as' and 'ds' fall in the case-sensitive lists. An
                // ascending, ignore-case item on 'name' becomes 'name A'.
                if (item.Options.IsIgnoreCase)
                {
                    appender(item.Options.IsAscending ? "A" : "D");
                }
                else
                {
                    appender(item.Options.IsAscending ? "as" : "ds");
                }
            }

            return builder.ToString();
        }

        private DwSortItem ParseItem(string expression, string order, string caseStr, IDwExpressionManager exprManager)
        {
            var isAsc = _ascs.Contains(order, System.StringComparer.OrdinalIgnoreCase) ||
                        _caseascs.Contains(order, System.StringComparer.OrdinalIgnoreCase);
            // The value passed as IsIgnoreCase is true unless the order word is s, as or ds, or
            // the case word is Ordinal. For example, order 'desc' with 'OrdinalIgnoreCase' gives
            // descending and ignore-case, while order 'ds' gives descending and case-sensitive.
            var isCaseSensitive = !_caseascs.Contains(order, System.StringComparer.OrdinalIgnoreCase) &&
                        !_casedescs.Contains(order, System.StringComparer.OrdinalIgnoreCase) &&
                        !_casesensitives.Contains(caseStr, System.StringComparer.OrdinalIgnoreCase);
            return new DwSortItem(expression, new DwSortOptions(isAsc, isCaseSensitive), exprManager);
        }

        #endregion
        #region Variables

        static readonly DwSortParser Instance = new DwSortParser();
		private static readonly string[] _ascs = { "a", "asc", "ascending", "ai", "i" };
		private static readonly string[] _caseascs = { "s", "as" };
		private static readonly string[] _descs = { "d", "desc", "descending", "di" };
		private static readonly string[] _casedescs = { "ds" };
		private static readonly string[] _ignorecases = { "OrdinalIgnoreCase" };
		private static readonly string[] _casesensitives = { "Ordinal" };

		#endregion
	}
}
