/*
 * Turns template text into output. GetSyntax lexes and parses the content with the ANTLR
 * templating grammar. Build then evaluates the tree against a provider's data, while Convert only
 * rewrites expressions for later parameter separation. Both pick the data formatter from the
 * template's DataFormat, and each call parses afresh with no error listener replaced, so ANTLR's
 * default reporting and recovery apply.
 */
using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Templating.Grammar.Antlr;
using static Templating.Grammar.Antlr.TemplatingParser;

namespace RalmeLia.Data
{
    internal class DataTemplateEngine : IDataTemplateEngine
    {
        public string Build(IDataTemplate template, ITemplateExportProvider provider)
        {
            PortalContext portal = this.GetSyntax(template.Content);
            // A new context per call, so variables bound during one build are not visible to
            // another.
            var context = new DataTemplateParserContext();
            var dataFormat = TemplateDataFormaterFactory.GetFormater(template.DataFormat);
            return new DataTemplateParser(context, provider, dataFormat).Visit(portal).ToString();
        }

        public string Convert(IDataTemplate template)
        {
            PortalContext portal = this.GetSyntax(template.Content);
            var dataFormat = TemplateDataFormaterFactory.GetFormater(template.DataFormat);
            return new DataTemplateConverter(dataFormat).Visit(portal).ToString();
        }

        private PortalContext GetSyntax(string template)
        {
            var inputStream = CharStreams.fromString(template);
            var lexer = new TemplatingLexer(inputStream);
            var tokenStream = new CommonTokenStream(lexer);
            var parser = new TemplatingParser(tokenStream);
            return parser.portal();
        }
    }
}
