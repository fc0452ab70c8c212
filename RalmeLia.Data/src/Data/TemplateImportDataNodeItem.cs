/*
 * A single schema-matched value recorded on an import node, stored under its column name.
 */
namespace RalmeLia.Data
{
    internal class TemplateImportDataNodeItem
    {
        public string NodeName { get; set; }
        public object NodeValue { get; set; }
        public DataNodeType NodeType { get; set; }

    }
}
