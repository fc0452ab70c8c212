/*
 * Maps the data names found in a template to the columns they fill; the JSON import parser keeps
 * only values whose names are keys here.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class TemplateImportSchema
    {
        public TemplateImportSchema()
        {
            this.Nodes = new Dictionary<string, TemplateImportShcemaNode>();
        }

        public Dictionary<string, TemplateImportShcemaNode> Nodes { get; }
    }
}
