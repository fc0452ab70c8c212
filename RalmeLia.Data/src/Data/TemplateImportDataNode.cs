/*
 * One object or array level seen during JSON import. It holds the schema-matched values read
 * directly at that level and a link to its parent, so those values can be copied onto entries
 * started later.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class TemplateImportDataNode
    {
        public TemplateImportDataNode()
        {
            this.Childs = new List<TemplateImportDataNodeItem>();
        }
        public string NodeName { get; set; }
        public DataNodeType NodeType { get; set; }

        public TemplateImportDataNode Parent { get; set; }
        public List<TemplateImportDataNodeItem> Childs { get; }
    }
}
