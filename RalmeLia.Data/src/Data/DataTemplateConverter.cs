/*
 * Rewrites a parsed template into text without reading any data. Literal text and bracket groups
 * are copied. Each @...(...) expression is replaced by its inner text run through the data
 * formatter, and a foreach emits its body once. Every visit appends to one shared StringBuilder,
 * which VisitPortal returns, so an instance produces output for a single tree.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Antlr4.Runtime.Misc;
using Templating.Grammar.Antlr;
using static Templating.Grammar.Antlr.TemplatingParser;

namespace RalmeLia.Data
{
    /// <summary>
    /// 模板转换器，其与模板解析器区别在于不需要解析数据，只是将模板中的表达式解析出来，用于数据写入时分离参数使用
    /// </summary>
    internal class DataTemplateConverter : TemplatingParserBaseVisitor<StringBuilder>
    {
        private readonly StringBuilder _builder;
        private readonly Regex _exprRegex;
        private readonly ITemplateDataFormater _dataFormat;

        public DataTemplateConverter(ITemplateDataFormater dataFormat)
        {
            this._dataFormat = dataFormat;
            this._builder = new StringBuilder();
            // The group captures from the first '(' after '@' to the last ')', because .* is
            // greedy; for "@x(a(b))" group 1 is "a(b)".
            this._exprRegex = new Regex(@"@[^\(]*\((.*)\)", RegexOptions.Compiled);
        }

        public override StringBuilder VisitPortal([NotNull] PortalContext context)
        {
            foreach (var part in context.part())
            {
                Visit(part);
            }

            return _builder;
        }

        public override StringBuilder VisitOther([NotNull] OtherContext context)
        {
            return _builder.Append(context.TOKEN_OTHER().GetText());
        }

        public override StringBuilder VisitExpr([NotNull] ExprContext context)
        {
            var orgText = context.TOKEN_EXPR().GetText().Trim();
            var expr = this._exprRegex.Match(orgText);
            if (expr.Success)
            {
                // The whole token, including any ?? default part, is replaced by the formatted
                // inner text; a token that does not match is appended trimmed.
                orgText = this._dataFormat.Format(expr.Groups[1].Value)?.ToString();
            }

            return _builder.Append(orgText);
        }

        public override StringBuilder VisitParentPart([NotNull] ParentPartContext context)
        {
            _builder.Append(context.TOKEN_OP_LBRACKET().GetText());
            Array.ForEach(context.part(), x => Visit(x));
            return _builder.Append(context.TOKEN_OP_RBRACE().GetText());
        }

        public override StringBuilder VisitForeach([NotNull] ForeachContext context)
        {
            // The query part (source, order, group) is ignored, and the body is emitted once with
            // no data bound.
            var expr = context.foreachExpr();
            Visit(expr.bodyExpr());  //只遍历第一个子表达式，其它为无效的，语法验证时减少匹配
            return _builder;
        }

        public override StringBuilder VisitBodyExpr([NotNull] BodyExprContext context)
        {
            // Bare terminal children go to the base visitor, which appends nothing here, unlike
            // DataTemplateParser, which overrides VisitTerminal.
            Array.ForEach(context.children.ToArray(), x => Visit(x));
            return _builder;
        }
    }
}
