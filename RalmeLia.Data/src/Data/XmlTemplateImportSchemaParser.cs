using System;
using System.Linq;
using System.Xml.Linq;

namespace RalmeLia.Data
{
    /// <summary>
    /// Xml 템플릿을 스키마로 해석 구현 III
    /// </summary>
    class XmlTemplateImportSchemaParser : ITemplateImportSchemaParser
    {
        /// <summary>
        /// Set per Parse call, so an instance is not meant for concurrent use.
        /// </summary>
        ITemplateImportProvider _provider;
        /// <summary>
        /// Replaced on each call to Parse, so every call builds and returns its own schema object.
        /// </summary>
        TemplateImportSchema _schema;

        /// <summary>
        /// 생성자
        /// </summary>
        public XmlTemplateImportSchemaParser()
        {
            _schema = new TemplateImportSchema();
        }

        /// <summary>
        /// 스키마 분석
        /// </summary>
        /// <param name="template">템플릿</param>
        /// <param name="provider">템플릿 프로바이더</param>
        /// <returns></returns>
        public TemplateImportSchema Parse(string template, ITemplateImportProvider provider)
        {
            _provider = provider;
            _schema = new TemplateImportSchema();

            var doc = XDocument.Parse(template);
            Parse(doc.Root);

            // A template with no element matching a provider column is rejected.
            if (_schema.Nodes.Count == 0)
            {
                throw new Exception(Properties.Resource.TEMPLATEIMPORT_TYPENOTMATCH_EXCEPTION);
            }

            return _schema;
        }

        /// <summary>
        /// Only leaf elements are mapped; elements with children are walked recursively.
        /// </summary>
        private void Parse(XElement element)
        {
            foreach (var child in element.Elements())
            {
                if (child.HasElements)
                {
                    Parse(child);
                }
                else
                {
                    //템플릿에  동일 이름의 프로퍼티가 있는 경우는 무시.
                    if (_schema.Nodes.ContainsKey(child.Name.LocalName))
                    {
                        continue;
                    }

                    // Name matching ignores case; the schema key keeps the template's spelling.
                    var column = _provider.GetColumns().FirstOrDefault(x => x.Key.Equals(child.Name.LocalName, StringComparison.OrdinalIgnoreCase));

                    if (column.Key != null)
                    {
                        TemplateImportShcemaNode node = new TemplateImportShcemaNode(column.Key, column.Value);
                        _schema.Nodes.Add(child.Name.LocalName, node);
                    }
                }
            }
        }
    }
}
