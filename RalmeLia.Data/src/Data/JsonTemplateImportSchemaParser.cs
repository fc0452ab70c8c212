using System;
using System.Linq;

namespace RalmeLia.Data
{
    /// <summary>
    /// Json 템플릿을 스키마 분석 구현 III
    /// </summary>
    class JsonTemplateImportSchemaParser : ITemplateImportSchemaParser
    {
        /// <summary>
        /// Set on each call to Parse and read during the recursive walk, so one instance holds
        /// state and is not meant to serve two parses at once.
        /// </summary>
        ITemplateImportProvider _provider;
        /// <summary>
        /// Replaced on each call to Parse, so every call builds and returns its own schema object.
        /// </summary>
        TemplateImportSchema _schema;

        /// <summary>
        /// 생성자
        /// </summary>
        public JsonTemplateImportSchemaParser()
        {
            _schema = new TemplateImportSchema();
        }
        /// <summary>
        /// 스키마 분석
        /// </summary>
        /// <param name="template"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public TemplateImportSchema Parse(string template, ITemplateImportProvider provider)
        {
            _provider = provider;
            _schema = new TemplateImportSchema();

            var reader = JNodeReader.Parse(template);

            Parse(reader);

            // A template whose value names match no provider column yields no nodes and is
            // rejected instead of returning an empty schema.
            if (_schema.Nodes.Count == 0)
            {
                throw new Exception(Properties.Resource.TEMPLATEIMPORT_TYPENOTMATCH_EXCEPTION);
            }

            return _schema;
        }

        /// <summary>
        /// Walks the JSON tree depth first; value nodes become schema entries and every non-value
        /// node is read as a child reader and walked the same way.
        /// </summary>
        private void Parse(INodeReader reader)
        {
            while (reader.Read())
            {
                if (reader.CurrentNodeType == DataNodeType.Value)
                {
                    var vr = reader.ValueReader;

                    //템플릿에  동일 이름의 프로퍼티가 있는 경우는 무시.
                    if (_schema.Nodes.ContainsKey(vr.Name))
                    {
                        continue;
                    }

                    // Columns match by name ignoring case, so "userId" in the template finds a
                    // column keyed "UserID".
                    var column = _provider.GetColumns().FirstOrDefault(x => x.Key.Equals(vr.Name, StringComparison.OrdinalIgnoreCase));

                    // A default pair has a null Key, which means no column matched and the
                    // property is skipped without error.
                    if (column.Key != null)
                    {
                        TemplateImportShcemaNode node = new TemplateImportShcemaNode(column.Key, column.Value);
                        _schema.Nodes.Add(vr.Name, node);
                    }
                }
                else
                {
                    var cr = reader.ReadAsNode();
                    Parse(cr);
                }
            }
        }
    }
}
