/*
 * Declares what a template exporter draws from its host: a default model, a data source, partials
 * rendered by name, and expressions evaluated against a model. It also orders and groups rows
 * using text expressions; GroupBy's order parameter defaults to null, so callers may omit it.
 */
namespace RalmeLia.Data
{
    using System.Collections.Generic;
    using System.Linq;

    internal interface ITemplateExportProvider
    {
        object GetDefaultModel();
        string Partial(string name, object model);
        object Evaluate(string expression, object model);
        IEnumerable<object> GetDataSource();
        IEnumerable<object> OrderBy(IEnumerable<object> source, string format);
        IEnumerable<IGrouping<object, object>> GroupBy(IEnumerable<object> source, string selector, string order = null);
    }
}
