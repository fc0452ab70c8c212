/*
 * Evaluates a parsed template against data from an ITemplateExportProvider and builds the output
 * text. Literal text and tokens are copied, each @...(...) expression is evaluated against the
 * current model with an optional ?? default, and partials are handed to the provider. A foreach
 * resolves a source, orders it and optionally groups it through the provider, then visits its body
 * once per item or group. Shared state lives in DataTemplateParserContext: Model is what
 * expressions see, and Variables holds groups bound by an into clause.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Antlr4.Runtime.Misc;
using Templating.Grammar.Antlr;
using static Templating.Grammar.Antlr.TemplatingParser;

namespace RalmeLia.Data
{
    internal class DataTemplateParser : TemplatingParserBaseVisitor<StringBuilder>
    {
        private readonly StringBuilder _builder;
        private readonly DataTemplateParserContext _context;
        private readonly ITemplateExportProvider _dataProvider;
        private readonly Regex _exprRegex;
        private readonly ITemplateDataFormater _dataFormat;

        public DataTemplateParser(DataTemplateParserContext context, ITemplateExportProvider dataProvider, ITemplateDataFormater dataFormat)
        {
            this._dataFormat = dataFormat;
            this._context = context;
            this._dataProvider = dataProvider;
            this._builder = new StringBuilder();
            this._exprRegex = new Regex(@"@[^\(]*\((.*)\)", RegexOptions.Compiled);
            // Expressions outside any foreach are evaluated against this default model.
            this._context.Model = this._dataProvider.GetDefaultModel();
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

        /// <summary>
        /// Needed because VisitBodyExpr visits every child, including bare tokens, which the base
        /// visitor would not append.
        /// </summary>
        public override StringBuilder VisitTerminal(Antlr4.Runtime.Tree.ITerminalNode node)
        {
            return _builder.Append(node.GetText());
        }

        /// <summary>
        /// 处理数据表达式，NULL式则替换为??后指定的值，非null时如果替换不成功则将原表达式替换成??后指定的值
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StringBuilder VisitExpr([NotNull] ExprContext context)
        {
            var orgText = context.TOKEN_EXPR().GetText();
            var expr = orgText.Trim();
            // Blank tokens and tokens that do not match the expression pattern are appended as the
            // original, untrimmed text.
            if (string.IsNullOrWhiteSpace(expr) || !TryGetExpression(expr, out expr))
                return _builder.Append(orgText);

            var hasDefaultValue = false;
            string defaultValue = null; //记录默认值，当?? 则为空字符串，当 ?? xxx 则为 xxx，不存在则为null
            // The split is at the final ??. For inner text "Name ?? 'none'" the index is 5, the
            // default becomes "'none'" after TrimStart and formatting, and expr becomes "Name "
            // with its trailing space kept. For "??" alone the index is 0 and nothing follows it,
            // so defaultValue stays null and the empty left side appends nothing.
            var index = expr.LastIndexOf("??");
            if (index > -1 && index < expr.Length)
            {
                hasDefaultValue = true;
                if (index < expr.Length - 2)
                {
                    defaultValue = expr.Substring(index + 2).TrimStart();
                    defaultValue = this._dataFormat.Format(defaultValue)?.ToString();
                }
                expr = expr.Remove(index);
                if (string.IsNullOrWhiteSpace(expr))
                {
                    return _builder.Append(defaultValue);
                }
            }

            // A syntax error yields the default only when ?? was present; without one, it and any
            // other exception fall to the generic handler.
            try
            {
                // Evaluated against the current Model, which a foreach replaces for each item.
                var value = _dataProvider.Evaluate(expr, _context.Model);
                if (value == null && hasDefaultValue)
                    return _builder.Append(defaultValue);
                return _builder.Append(value);
            }
            catch (SyntaxErrorException) when (hasDefaultValue)
            {
                return _builder.Append(defaultValue);
            }
            catch (Exception)
            {
                // The left-hand expression text, with any ?? part already removed, is formatted
                // and emitted in place of a value.
                var data = this._dataFormat.Format(expr);
                return _builder.Append(data);
            }
        }

        public override StringBuilder VisitPartial([NotNull] PartialContext context)
        {
            var token = context.TOKEN_PARTIAL();
            var raw = token.GetText();
            // Uses the raw token text, not trimmed as in VisitExpr, and passes the inner text to
            // the provider's Partial with the current model.
            if (!TryGetExpression(raw, out var expr) || string.IsNullOrWhiteSpace(expr))
                return _builder.Append(expr);

            var value = _dataProvider.Partial(expr, _context.Model);

            return _builder.Append(value);
        }

        private bool TryGetExpression(string raw, out string expr)
        {
            var match = _exprRegex.Match(raw);
            if (match.Success)
            {
                expr = match.Groups[1].Value;
                return true;
            }

            expr = null;
            return false;
        }

        public override StringBuilder VisitParentPart([NotNull] ParentPartContext context)
        {
            _builder.Append(context.TOKEN_OP_LBRACKET().GetText());
            Array.ForEach(context.part(), x => Visit(x));
            return _builder.Append(context.TOKEN_OP_RBRACE().GetText());
        }

        public override StringBuilder VisitForeach([NotNull] ForeachContext context)
        {
            var foreachExpr = context.foreachExpr();
            var queryExpr = foreachExpr.foreachQueryExpr();
            // The order is fixed: resolve the source, then order it, then optionally group it, so
            // the provider groups already-ordered items.
            var source = this.GetEnumDataSource(queryExpr);

            source = this.OrderBy(source, queryExpr);

            if (this.TryGroupBy(source, queryExpr, out var groups))
            {
                var intoVarName = queryExpr?.foreachIntoExpr()?.TOKEN_IDENTIFIER()?.GetText();  //variables 可以为空
                foreach (var item in groups)
                {
                    // Each group's first element becomes the model, so body expressions read its
                    // fields; the whole group is reachable only through the into variable.
                    _context.Model = item.First();
                    if (!string.IsNullOrWhiteSpace(intoVarName))
                    {
                        // Overwrites any earlier binding of the same name, which lets a nested
                        // foreach naming this variable iterate the current group through
                        // GetEnumDataSource.
                        _context.Variables[intoVarName] = item;
                    }
                    Visit(foreachExpr.bodyExpr());  //只遍历第一个子表达式，其它为无效的，语法验证时减少匹配
                }
            }
            else
            {
                foreach (var item in source)
                {
                    // Model keeps the last item after the loop; with an empty source it stays
                    // unchanged and the body is not emitted.
                    _context.Model = item;
                    Visit(foreachExpr.bodyExpr());  //只遍历第一个子表达式，其它为无效的，语法验证时减少匹配
                }
            }

            return _builder;
        }

        private IEnumerable<object> GetEnumDataSource(ForeachQueryExprContext query)
        {
            string name = query?.TOKEN_IDENTIFIER()?.GetText();

            // Without a source name the provider's default data source is used; a name must match
            // a variable bound earlier by an into clause.
            if (string.IsNullOrWhiteSpace(name))
                return this._dataProvider.GetDataSource();

            if (this._context.Variables.TryGetValue(name, out var exportSource))
            {
                if (exportSource is System.Collections.IEnumerable enumerable)
                {
                    return enumerable.OfType<object>();
                }
                throw new InvalidOperationException($"{name} cannot be iterated");
            }

            throw new ArgumentException($"Data source not found: {name}");
        }

        private IEnumerable<object> OrderBy(IEnumerable<object> source, ForeachQueryExprContext query)
        {
            var orderBy = query?.orderByExpr()?.TOKEN_CONST_STRING()?.GetText();
            // The provider is called even when there is no order clause, and then receives null.
            return _dataProvider.OrderBy(source, GetStringValue(orderBy));
        }

        private bool TryGroupBy(IEnumerable<object> source, ForeachQueryExprContext query, out IEnumerable<IGrouping<object, object>> groups)
        {
            var groupBy = query?.groupByExpr();
            if (groupBy != null)
            {
                var groupByExpr = groupBy.TOKEN_CONST_STRING().GetText();
                // The group clause's own order clause is passed to the provider separately from
                // any ordering already applied to the source.
                var orderBy = groupBy.orderByExpr()?.TOKEN_CONST_STRING().GetText();

                groupByExpr = GetStringValue(groupByExpr);
                orderBy = GetStringValue(orderBy);

                groups = _dataProvider.GroupBy(source, groupByExpr, orderBy);

                return true;
            }

            groups = null;
            return false;
        }

        private string GetStringValue(string text)
        {
            // Strips the surrounding quotes of a string constant: "'Name'" gives "Name", and null
            // stays null.
            return text?.Substring(1, text.Length - 2);
        }

        public override StringBuilder VisitBodyExpr([NotNull] BodyExprContext context)
        {
            Array.ForEach(context.children.ToArray(), x => Visit(x));
            return _builder;
        }

        public override StringBuilder VisitObjExpr([NotNull] ObjExprContext context)
        {
            _builder.Append(context.TOKEN_OP_LBRACKET().GetText());
            Visit(context.bodyExpr());
            return _builder.Append(context.TOKEN_OP_RBRACE().GetText());
        }
    }
}
