/*
 * Reads an XML export node out of parsed syntax. The flags and metadata settings become typed
 * expressions bound to the node's expression manager. Each Keyword item of node type Template
 * becomes an XML template, added to Templates in tree order, and UseTemplate is read after the
 * templates. Parse wraps this for raw text by creating the node and running the base string
 * TryParse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge
{
    /// <inheritdoc />
    internal class DwExportXmlParser : DwNodeParser<IDwExportXml>
    {
        /// <inheritdoc />
        public override IDwExportXml Parse(string syntax)
        {
            // TryParse's result is ignored, so if the syntax lacks this node the caller still gets
            // a node holding only its constructor defaults.
            var result = new DwExportXml(new DwExpressionManager(null));
            TryParse(syntax, result);
            return result;
        }

        /// <inheritdoc />
        public override bool TryParse(DwSyntaxTree syntaxTree, IDwExportXml node)
        {
            // A direct cast, so passing any other IDwExportXml implementation throws
            // InvalidCastException.
            var result = (DwExportXml)node;

            // HeadGroups is the only key here read through GetValueOrDefault, with the literal "1"
            // passed alongside its name; every other key uses GetValue.
            result.HeadGroups = ParseExprNode<bool>(syntaxTree.GetValueOrDefault("1", nameof(IDwExportXml.HeadGroups)), result.ExprManager);
            result.IncludeWhitespace = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwExportXml.IncludeWhitespace)), result.ExprManager);
            result.MetaDataType = ParseExprNode<DwXmlMetaDataType>(syntaxTree.GetValue(nameof(IDwExportXml.MetaDataType)), result.ExprManager);
            result.SaveMetaData = ParseExprNode<DwXmlSaveMetaDataType>(syntaxTree.GetValue(nameof(IDwExportXml.SaveMetaData)), result.ExprManager);

            var templates = syntaxTree.Items.Where(m => m.Type == DwTokenType.Keyword && m.Node == DwNodeType.Template);
            foreach (var tmpl in templates)
            {
                var template = ParseTemplate(tmpl, result.ExprManager);
                result.Templates.Add(template);
            }

            result.UseTemplate = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwExportXml.UseTemplate)), result.ExprManager);

            return true;
        }

        private DwXmlTemplate ParseTemplate(DwSyntaxTree tree, IDwExpressionManager exprManager)
        {
            var result = new DwXmlTemplate(exprManager);
            result.Comment = tree.GetValue(nameof(IDwXmlTemplate.Comment));
            result.Encoding = tree.GetValue(nameof(IDwXmlTemplate.Encoding));
            result.Name = tree.GetValue(nameof(IDwXmlTemplate.Name));
            result.Xml = tree.GetValue(nameof(IDwXmlTemplate.Xml));

            return result;
        }
    }
}
