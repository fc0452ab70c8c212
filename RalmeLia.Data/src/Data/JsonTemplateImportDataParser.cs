/*
 * Imports JSON data into model entries. It walks the document recursively with a node reader and
 * keeps only values whose names are columns in the import schema. Each kept value is converted to
 * its column type, then stored on the pending entry and on a node that records the current level's
 * values. When an array child yields no entries of its own, the pending entry is collected. A
 * fresh entry is then seeded with the recorded values of the enclosing levels, so outer fields
 * repeat on each array element's entry.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class JsonTemplateImportDataParser<TModel> : ITemplateImportDataParser
    {
        /// <summary>
        /// _schema and _entry are per-call state set by the public Parse, so one instance cannot
        /// parse two documents at the same time.
        /// </summary>
        private TemplateImportSchema _schema;
        private ModelEntry<TModel> _entry;

        public IEnumerable<IModelEntry> Parse(string data, TemplateImportSchema schema)
        {
            _schema = schema;
            _entry = new ModelEntry<TModel>(ModelState.NewModified);

            INodeReader reader = JNodeReader.Parse(data);

            return Parse(reader);
        }

        private List<ModelEntry<TModel>> Parse(INodeReader reader, TemplateImportDataNode parent = null)
        {
            List<ModelEntry<TModel>> entries = new List<ModelEntry<TModel>>();

            TemplateImportDataNode current = new TemplateImportDataNode() { NodeName = reader.Name, NodeType = reader.NodeType, Parent = parent };
            while (reader.Read())
            {
                if (reader.CurrentNodeType == DataNodeType.Value)
                {
                    var val = reader.ValueReader;
                    // Values whose names are not schema columns are skipped entirely.
                    if (_schema.Nodes.ContainsKey(val.Name))
                    {
                        var column = _schema.Nodes[val.Name];
                        object nonVal = null;
                        try
                        {
                            nonVal = RalmeLia.Commons.Utils.ChangeType(val.Value, column.ColumnType);
                        }
                        catch
                        {
                            // A conversion failure is replaced by an exception whose message holds
                            // the raw value, the column name and the target type.
                            throw new System.Exception(string.Format(Properties.Resource.TEMPLATEEXPORT_VALUECONVERT_EXCEPTION, val.Value, column.ColumnName, column.ColumnType));
                        }
                        // Until an entry is collected at this level, values go to the pending
                        // entry. Afterwards they are set on every entry already collected here, so
                        // a field that follows an array still reaches each element's entry.
                        if (entries.Count == 0)
                        {
                            _entry.SetPropertyEntry(column.ColumnName, nonVal, nonVal, PropertyState.Modified);
                        }
                        else
                        {
                            foreach (ModelEntry<TModel> entry in entries)
                            {
                                entry.SetPropertyEntry(column.ColumnName, nonVal, nonVal, PropertyState.Modified);
                            }
                        }

                        // The value is also kept on the current node, so SetGroupItem can copy it
                        // onto entries started later.
                        TemplateImportDataNodeItem item = new TemplateImportDataNodeItem() { NodeName = column.ColumnName, NodeValue = nonVal, NodeType = DataNodeType.Value };
                        current.Childs.Add(item);
                    }
                }
                else
                {
                    var chlid = reader.ReadAsNode();
                    var childEntries = Parse(chlid, current);
                    entries.AddRange(childEntries);
                    // An array child that produced no nested entries, yet left values in the
                    // pending entry, marks one finished element. For example, an array of two
                    // objects with matching fields yields two entries.
                    if (current.NodeType == DataNodeType.Array && childEntries.Count == 0 && _entry.Properties.Length > 0)
                    {
                        entries.Add(_entry);
                        _entry = new ModelEntry<TModel>(ModelState.NewModified);

                        SetGroupItem(current);
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Walks from the given node up to the root, setting each recorded value; values from
        /// nearer levels are set before those from their ancestors.
        /// </summary>
        private void SetGroupItem(TemplateImportDataNode node)
        {
            do
            {
                foreach (var item in node.Childs)
                {
                    _entry.SetPropertyEntry(item.NodeName, item.NodeValue, item.NodeValue, PropertyState.Modified);
                }
                node = node.Parent;
            }
            while (node != null);
        }
    }
}
