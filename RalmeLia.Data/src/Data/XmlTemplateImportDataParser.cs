/*
 * Reads XML data against a schema and produces model entries, one per repeated record. Parse
 * starts one NewModified entry and walks the elements recursively, mirroring them as a
 * TemplateImportDataNode tree that keeps the values already read. Leaf elements named in the
 * schema set properties on the current entry; when a nested element repeats an earlier sibling's
 * name, the entry is closed and a new one starts, prefilled by SetGroupItem with the enclosing
 * elements' values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    /// <summary>
    /// Xml 템플릿에서 데이터를 분석 구현 III
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    class XmlTemplateImportDataParser<TModel> : ITemplateImportDataParser
    {
        /// <summary>
        /// State of the current Parse call, replaced at its start and shared by the recursive
        /// helpers.
        /// </summary>
        TemplateImportSchema _schema;
        ModelEntry<TModel> _entry;
        List<ModelEntry<TModel>> _entries;

        /// <summary>
        /// 데이터 분석
        /// </summary>
        /// <param name="data">데이터</param>
        /// <param name="schema">스키마</param>
        /// <returns></returns>
        public IEnumerable<IModelEntry> Parse(string data, TemplateImportSchema schema)
        {
            _schema = schema;
            _entries = new List<ModelEntry<TModel>>();

            _entry = new ModelEntry<TModel>(ModelState.NewModified);

            XDocument doc = XDocument.Parse(data);
            Parse(doc.Root);

            // The last entry is added only if it got a property, so data with no schema match
            // returns an empty list.
            if (_entry.Properties.Length != 0)
            {
                _entries.Add(_entry);
            }

            return _entries;
        }

        private void Parse(XElement element, TemplateImportDataNode parent = null)
        {
            TemplateImportDataNode node = new TemplateImportDataNode()
            {
                NodeName = element.Name.LocalName,
                Parent = parent
            };

            // OrderBy is stable and false sorts before true, so an element's leaf values are read
            // before its nested objects and are on hand when a repeat copies them.
            var nodes = element.Elements().OrderBy(x => x.HasElements);

            foreach (var child in nodes)
            {
                if (child.HasElements) /*하위에 객체가 있는 경우 */
                {
                    //이전과 동일 타입을 예외 처리
                    var exceptedNode = node.Childs.FirstOrDefault(x => x.NodeName.Equals(child.Name.LocalName));

                    // Example:
                    // <Root><Id>1</Id><Item><Name>a</Name></Item><Item><Name>b</Name></Item></Root>.
                    // The first Item adds Name=a to the entry holding Id=1; the second finds an
                    // earlier Item, stores {Id=1, Name=a}, starts a new entry, copies Id=1 into
                    // it, then adds Name=b. The object item is added after recursion, so only
                    // earlier siblings match.
                    if (exceptedNode != null)
                    {
                        if (_entry.Properties.Length != 0)
                        {
                            _entries.Add(_entry);
                            _entry = new ModelEntry<TModel>(ModelState.NewModified);
                            SetGroupItem(node);
                        }
                    }

                    Parse(child, node);

                    TemplateImportDataNodeItem nodeItem = new TemplateImportDataNodeItem()
                    {
                        NodeName = child.Name.LocalName,
                        NodeType = DataNodeType.Object,
                    };

                    node.Childs.Add(nodeItem);
                }
                else if (_schema.Nodes.ContainsKey(child.Name.LocalName))
                {
                    TemplateImportShcemaNode schemaNode = _schema.Nodes[child.Name.LocalName];

                    object value;
                    // A self-closing element, or a blank one for a non-string column, gets
                    // DefaultValue() of the column type; <X></X> for a string column converts its
                    // empty text.
                    if (child.IsEmpty == false && (!string.IsNullOrWhiteSpace(child.Value) || schemaNode.ColumnType == typeof(string)))
                    {
                        try
                        {
                            value = Commons.Utils.ChangeType(child.Value, schemaNode.ColumnType);
                        }
                        catch
                        {
                            throw new System.Exception(string.Format(Properties.Resource.TEMPLATEEXPORT_VALUECONVERT_EXCEPTION, child.Value, schemaNode.ColumnName, schemaNode.ColumnType));
                        }
                    }
                    else
                    {
                        value = schemaNode.ColumnType.DefaultValue();
                    }

                    _entry.SetPropertyEntry(schemaNode.ColumnName, value, value, PropertyState.Modified);

                    TemplateImportDataNodeItem nodeItem = new TemplateImportDataNodeItem()
                    {
                        NodeName = schemaNode.ColumnName,
                        NodeValue = value,
                        NodeType = DataNodeType.Value,
                    };

                    node.Childs.Add(nodeItem);
                }
            }
        }

        /// <summary>
        /// Copies every value item of the node and then of each ancestor up to the root into the
        /// new entry.
        /// </summary>
        private void SetGroupItem(TemplateImportDataNode node)
        {
            /*try to set itemgroup */
            do
            {
                foreach (var item in node.Childs.Where(x => x.NodeType == DataNodeType.Value))
                {
                    _entry.SetPropertyEntry(item.NodeName, item.NodeValue, item.NodeValue, PropertyState.Modified);
                }

                node = node.Parent;
            }
            while (node != null);
        }
    }
}
