/*
 * Supplies a template engine with models, expression results, grouping and sorting during export.
 * It infers the model type from the collection, then builds an evaluator for that type and a
 * formatter for the template format. Evaluate runs an expression against one model with the
 * template parameters available and formats the result. GroupBy and OrderBy compile their key
 * expressions once and invoke them on each element, passing the whole model collection as the
 * first argument. Sort keys are compared as strings, using the comparer named in the sort
 * expression.
 */
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class TemplateModelExportProvider : ITemplateExportProvider
    {
        private readonly IEnumerable<object> _models;
        private readonly IDefaultExpressionEval _evaluater;
        private readonly ITemplateDataFormater _formater;
        private readonly ITemplateExportMetadataProvider _metadataProvider;

        public TemplateModelExportProvider(IEnumerable<object> models, DataFormat dataFormat = DataFormat.Json, ITemplateExportMetadataProvider metadataProvider = null)
        {


            // The model type is the element type of a generic collection or the array element type;
            // for any other collection the collection type itself is used.
            Type modelType = models?.GetType();
            if (modelType != null)
            {
                if (modelType.IsGenericType)
                {
                    // For a List<Order>, the IEnumerable<Order> interface gives Order; if no such
                    // interface is found, the first generic argument is used.
                    modelType = modelType.GetInterfaces()
                        .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                        ?.GetGenericArguments()[0] ?? modelType.GetGenericArguments()[0];
                }
                else if (modelType.IsArray)
                {
                    modelType = modelType.GetElementType();
                }
            }
            _models = models;
            _metadataProvider = metadataProvider;
            _formater = TemplateDataFormaterFactory.GetFormater(dataFormat);
            // A null collection leaves modelType null, and that null is passed on to the
            // evaluator.
            _evaluater = DefaultExpressionEvalFactory.Current.GetExpressionEval(modelType);
        }

        public object Evaluate(string expression, object model)
        {
            var options = new EvaluateParserOptions(expression, "Default", model);
            if (_metadataProvider != null)
            {
                // Parameters set on the template become visible to the expression by name.
                options.Metadatas.AddMetadataProvider(_metadataProvider);
            }
            var expValue = _evaluater.Evaluate(options);
            // Formatting runs after evaluation, so in a JSON template a string result arrives
            // already quoted.
            expValue = _formater.Format(expValue);
            return expValue;
        }

        public string Partial(string name, object model)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<object> GetDataSource()
        {
            return _models;
        }

        public IEnumerable<IGrouping<object, object>> GroupBy(IEnumerable<object> source, string selector, string order = null)
        {
            // Empty pieces are dropped; the remaining keys go through GetNewStr, and its result is
            // compiled once as the grouping key expression.
            var keys = selector.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            var groupDel = GetGroupByDel(keys);

            Func<object, object> keySelector = n =>
            {
                return groupDel.Invoke(_models, n);
            };

            // Groups keep first-seen order, and keys are compared with default equality, so the
            // key expression's result type decides what counts as the same group.
            var groups = source.GroupBy(c => keySelector(c), c => c);
            List<IGrouping<object, object>> ienties = new List<IGrouping<object, object>>();
            foreach (var group in groups)
            {
                // Each group's elements are sorted by the optional order string; with no order
                // they keep source order.
                var groupdata = new Grouping<object, object>(group.Key, OrderBy(group, order));
                ienties.Add(groupdata);
            }

            return ienties;
        }

        public IEnumerable<object> OrderBy(IEnumerable<object> source, string format)
        {
            IOrderedEnumerable<object> op = null;
            // The first term starts the ordering and each later term adds a ThenBy step; for
            // example "Name desc, Age" sorts by Name descending, then by Age ascending.
            foreach (var sort in GetSortDel(format))
            {
                if (op == null)
                {
                    // Keys are turned into strings before comparing, so numbers sort by their
                    // text, for example "10" before "9" under ordinal comparison.
                    op = sort.Value.IsAscending ? source.OrderBy(m => sort.Key.Invoke(_models, m)?.ToString(), sort.Value.StringComparer) : source.OrderByDescending(m => sort.Key.Invoke(_models, m)?.ToString(), sort.Value.StringComparer);
                }
                else
                {
                    op = sort.Value.IsAscending ? op.ThenBy(m => sort.Key.Invoke(_models, m)?.ToString(), sort.Value.StringComparer) : op.ThenByDescending(m => sort.Key.Invoke(_models, m)?.ToString(), sort.Value.StringComparer);
                }
            }

            // With no sort terms the source is returned in its original order.
            return op ?? source;
        }

        private IDictionary<LambdaDelegate, DefaultSortOptions> GetSortDel(string sortStr)
        {
            if (!string.IsNullOrWhiteSpace(sortStr))
            {
                // The evaluator doubles as the compiler for sort expressions, so sort keys are
                // compiled for the same model type as other expressions.
                var sortParser = new DefaultSortParser(_evaluater);
                return sortParser.Parse(sortStr);
            }

            return new Dictionary<LambdaDelegate, DefaultSortOptions>();
        }

        private LambdaDelegate GetGroupByDel(IEnumerable<string> selector)
        {
            var str = selector.GetNewStr();
            return _evaluater.Compile(str);
        }

        public object GetDefaultModel()
        {
            // Returns null when the collection is empty.
            return _models.FirstOrDefault();
        }
    }
}
