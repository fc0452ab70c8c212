/*
 * Supplies the template engine with data from one datastore: its rows as the data source,
 * expression values run through the datastore's evaluator and then formatted for the template's
 * data format, grouping and sorting by expression strings, and nested output for child datastores
 * or reports. Group and sort selectors are compiled by the datastore's expression manager into
 * delegates that take the datastore and a row. Partial exports nested templates through
 * DwTemplateExporter, which builds another instance of this class, so nested output recurses
 * through the same path.
 */
using RalmeLia.Data;
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DallaVo.Data
{
    internal class DwTemplateExportProvider : ITemplateExportProvider
    {
        private readonly DataStoreBase _ds;
        private readonly ITemplateDataFormater _formater;
        private readonly ITemplateExportMetadataProvider _metadataProvider;

        public DwTemplateExportProvider(
            IDataStoreBase ds, 
            DataFormat dataFormat = DataFormat.Json,
            ITemplateExportMetadataProvider metadataProvider = null)
        {
            // The store must be a DataStoreBase; the cast throws InvalidCastException for any
            // other IDataStoreBase implementation.
            _ds = (DataStoreBase)ds;
            _metadataProvider = metadataProvider;
            // The formatter is chosen once from the data format, which defaults to Json, and is
            // reused for every Evaluate call.
            _formater = TemplateDataFormaterFactory.GetFormater(dataFormat);
        }

        public object Evaluate(string expression, object model)
        {
            // When ExprManager is null the evaluator is null, nothing is evaluated, and null goes
            // on to the formatter.
            var evalutor = ((DwMeta)_ds.DwMeta).ExprManager?.Eval;
            // The model must be an IDwRow; the cast throws for any other object.
            var parserData = new DwEvaluateParserData((IDwRow)model);
            var parserOptions = new DwEvaluateParserOptions(expression, _ds, parserData);
            if (_metadataProvider != null)
            {
                // The template's metadata provider, if any, is added to this evaluation's metadata
                // set alongside what the parser options already hold.
                parserOptions.Metadatas.AddMetadataProvider(_metadataProvider);
            }
            var value = evalutor?.Evaluate(parserOptions);
            // Every result, including null, passes through the formatter before it reaches the
            // template.
            return _formater.Format(value);
        }

        public IEnumerable<object> GetDataSource()
        {
            return _ds.GetRowsQueryable();
        }

        /// <summary>
        /// The selector is a comma-separated list of expressions and empty entries are dropped, so
        /// "a,,b" gives two selectors. All selectors are compiled into one delegate, and a row's
        /// group key is that delegate's result.
        /// </summary>
        public IEnumerable<IGrouping<object, object>> GroupBy(IEnumerable<object> source, string selector, string order = null)
        {
            var selectors = selector.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            //group
            var groupDel = GetGroupByDel(selectors);

            var groups = source
                .PbGroupBy(x => groupDel(_ds, x), x => x, null);
            var newGroups = new List<IGrouping<object, object>>();
            foreach (var group in groups)
            {
                // Grouped elements can't be reordered in place, so each group is rebuilt under the
                // same key with its members sorted by order.
                var newGroup = new Grouping<object, object>(group.Key, OrderBy(group, order));
                newGroups.Add(newGroup);
            }

            return newGroups;
        }

        /// <summary>
        /// Chains one sort key per parsed entry: the first uses OrderBy or OrderByDescending and
        /// later ones ThenBy or ThenByDescending, with precedence following the dictionary's
        /// enumeration order. Keys are compared as strings with each entry's comparer, so numbers
        /// compare as text, e.g. "10" before "9".
        /// </summary>
        public IEnumerable<object> OrderBy(IEnumerable<object> source, string format)
        {
            var orderer = GetSortDel(format);
            IOrderedEnumerable<object> ordered = null;

            // Each lambda captures its own loop item, so the deferred sort still sees the right
            // key delegate and options for every level.
            foreach (var item in orderer)
            {
                if (ordered == null)
                {
                    ordered = item.Value.IsAscending
                        ? source.OrderBy(m => item.Key(_ds, m)?.ToString(), item.Value.StringComparer)
                        : source.OrderByDescending(m => item.Key(_ds, m)?.ToString(), item.Value.StringComparer);
                }
                else
                {
                    ordered = item.Value.IsAscending
                        ? ordered.ThenBy(m => item.Key(_ds, m)?.ToString(), item.Value.StringComparer)
                        : ordered.ThenByDescending(m => item.Key(_ds, m)?.ToString(), item.Value.StringComparer);
                }
            }
            // A blank format parses no entries, so the source is returned unsorted; otherwise
            // sorting is deferred until the result is enumerated.
            return ordered ?? source;
        }

        /// <summary>
        /// Renders nested output called name for the model row. It looks first for a child
        /// datastore of that name, then for a report of that name whose data object opens a new
        /// DataStore on the same data context. It returns an empty string when neither exists or
        /// the template has no content.
        /// </summary>
        public string Partial(string name, object model)
        {
            var found = model as IDwRow;
            var ds = ((IDataStoreBase)_ds).GetChild(name);
            if (ds == null)
            {
                var report = _ds.DwMeta.Reports.Find(name);
                if (report != null && !string.IsNullOrEmpty(report.DataObject))
                {
                    ds = new DataStore(report.DataObject, _ds.DataContext);
                }
            }


            if (ds != null)
            {
                var template = ds.GetTemplate();
                if (!string.IsNullOrEmpty(template.Content))
                {
                    if (template.DataFormat == DataFormat.Xml)
                    {
                        XNodeReader.Parse(template.Content);
                        // The XML root element is removed so the nested output can sit inside the
                        // parent. The root tag may carry attributes or be self-closing.
                        template.LoadContent(GetRootContent(template.Content));
                    }
                    // In composite processing the child is exported as it is, without copying any
                    // rows from the parent.
                    if (_ds.DwMeta.DataWindow.Processing == DwStyle.Composite)
                    {
                        return DwTemplateExporter.Export(ds, template);
                    }
                    else
                    {
                        // Otherwise the model row's index in the parent is found, and the value
                        // stored under name in that row of the primary buffer is read.
                        var index = _ds.IndexOfRow(found);
                        var subs = _ds.GetItem<object>(index, name, DwBuffer.Primary, false) as IEnumerable<object>;
                        // When that value is a row sequence it is appended to the child's primary
                        // buffer before export; otherwise TemplateExporter exports the child
                        // instead.
                        if (subs != null)
                        {
                            ((DataStoreBase)ds).DataSource.Buffer.Primary.AddRange(subs, false);
                            return DwTemplateExporter.Export(ds, template);
                        }
                        else
                        {
                            return TemplateExporter.Export(ds, template);
                        }
                    }
                }
            }

            return string.Empty;
        }

        #region Private Members
        /// <summary>
        /// Returns the inner content of the root element. It skips leading parts that begin with
        /// "&lt;?" or "&lt;!", scans the root's start tag up to its first '&gt;' outside a quoted
        /// attribute value, and returns the text between that '&gt;' and the last "&lt;/". Example:
        /// "&lt;?xml ...?&gt;&lt;r a='x&gt;y'&gt;&lt;c/&gt;&lt;/r&gt;" skips the declaration,
        /// passes the quoted '&gt;', and returns "&lt;c/&gt;". The content must contain a root
        /// start tag closed by '&gt;'.
        /// </summary>
        private static string GetRootContent(string content)
        {
            var start = content.IndexOf('<');
            while (start >= 0 && start + 1 < content.Length && (content[start + 1] == '?' || content[start + 1] == '!'))
            {
                // Comments end only at "-->", so a '>' inside a comment does not end the skip;
                // declarations end at their next '>'.
                var endMark = string.CompareOrdinal(content, start, "<!--", 0, 4) == 0 ? "-->" : ">";
                var end = content.IndexOf(endMark, start + 1, StringComparison.Ordinal);
                start = content.IndexOf('<', end + endMark.Length);
            }
            var openEnd = start;
            var quote = '\0';
            for (; ; openEnd++)
            {
                var c = content[openEnd];
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'') quote = c;
                else if (c == '>') break;
            }
            // A '/' right before the closing '>' marks a self-closing root such as "<r/>", which
            // has no inner content.
            if (content[openEnd - 1] == '/')
                return string.Empty;
            // The root's end tag is taken to be the last "</" in the content.
            var close = content.LastIndexOf("</", StringComparison.Ordinal);
            return content.Substring(openEnd + 1, close - openEnd - 1);
        }

        /// <summary>
        /// Joins the selector expressions into one expression string with GetNewStr and compiles it
        /// with the datastore's evaluator, which must implement ICompilable or the cast throws.
        /// </summary>
        private LambdaDelegate GetGroupByDel(IEnumerable<string> selector)
        {
            var newStr = selector.GetNewStr();
            var compiler = (ICompilable)_ds.GetExpressionManager().Eval;
            return compiler.Compile(newStr);
        }

        /// <summary>
        /// A blank sort string, or a missing datastore, gives an empty map, which OrderBy treats as
        /// no sorting.
        /// </summary>
        private IDictionary<LambdaDelegate, DefaultSortOptions> GetSortDel(string sortStr)
        {
            if (!string.IsNullOrWhiteSpace(sortStr) && _ds != null)
            {
                var compiler = (ICompilable)_ds.GetExpressionManager().Eval;
                return new DefaultSortParser(compiler).Parse(sortStr);
            }
            return new Dictionary<LambdaDelegate, DefaultSortOptions>();
        }
        #endregion

        /// <summary>
        /// The first primary-buffer row is the default model; an empty buffer gives null.
        /// </summary>
        public object GetDefaultModel()
        {
            if (_ds.DataSource.Buffer.Primary.Count > 0)
                return _ds.GetRow(0);
            return null;
        }
    }
}
