/*
 * Mutable state for one template evaluation: the current Model item and the named Variables bound
 * by foreach into clauses.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class DataTemplateParserContext
    {
        public DataTemplateParserContext()
        {
            this.Variables = new Dictionary<string, object>();
        }

        public object Model { get; set; }

        public IDictionary<string, object> Variables { get; }
    }
}
