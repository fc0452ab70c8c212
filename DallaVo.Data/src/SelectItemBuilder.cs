/*
 * Turns one parsed select-item node into a SelectItem. A plain column reference is split into
 * name, table and schema from its dot-separated parts. Any other value is rebuilt as text by this
 * visitor, which walks the expression tree and appends tokens to one shared StringBuilder, with
 * single spaces around keywords and binary operators. Every visit method appends to that builder
 * and returns it, so the text is read only after the top-level visit finishes.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using SqlSelect.Grammar.Antlr;
using System.Linq;
using System.Text;

namespace DallaVo.Data
{
    internal class SelectItemBuilder : SqlSelectParserBaseVisitor<StringBuilder>
    {
        /// <summary>
        /// Output buffer for one rebuild; GetSelectItem makes a new builder for each item, so texts
        /// from different items never mix.
        /// </summary>
        private readonly StringBuilder _builder;

        /// <summary>
        /// Private, so builders are created only inside this class, one for each rebuilt item.
        /// </summary>
        private SelectItemBuilder()
        {
            _builder = new StringBuilder(100);
        }

        public static ISelectItem Build(SqlSelectParser.Select_itemContext context)
        {
            SelectItem item;
            var selectValue = context.select_item_value();
            var column = selectValue.column_name();

            // A bare column reference keeps IsExpression false unless an alias follows.
            if (column != null)
            {
                item = GetSelectItem(column);
            }
            else
            {
                item = GetSelectItem(selectValue);
                item.IsExpression = true;
            }

            var _alias = context.alias();

            if (_alias != null)
            {
                item.Alias = _alias.GetText();
                // An aliased column also counts as an expression, e.g. an aliased a.b keeps Name
                // "b" and TableName "a" but gets IsExpression true.
                item.IsExpression = true;
            }
            // Offsets are the inclusive character indexes of the item's first and last tokens, so
            // Text is the exact source slice, alias and original spacing included.
            item.Offset = context.Start.StartIndex;
            item.EndOffset = context.Stop.StopIndex;
            var interval = new Interval(item.Offset, item.EndOffset);
            item.Text = context.Start.InputStream.GetText(interval);
            // Set only when the value itself holds the star token.
            item.IsWildcard = selectValue.TOKEN_OP_STAR() != null;
            return item;
        }

        /// <summary>
        /// The rebuilt text, not the source slice, becomes Name, so spacing is normalized: "a+b"
        /// comes out as "a + b".
        /// </summary>
        public static SelectItem GetSelectItem(SqlSelectParser.Select_item_valueContext context)
        {
            var selectItem = new SelectItem();
            var builder = new SelectItemBuilder();
            var sql = builder.VisitSelect_item_value(context).ToString();
            selectItem.Name = sql;
            return selectItem;
        }

        /// <summary>
        /// Children are the name parts and the dot tokens. Dots are dropped and the rest reversed,
        /// so the last part is the column, the one before it the table, and earlier parts go to
        /// SchemaName. Example: "s.t.c" gives Name "c", TableName "t" and SchemaName "s".
        /// </summary>
        private static SelectItem GetSelectItem(SqlSelectParser.Column_nameContext context)
        {
            var selectItem = new SelectItem();
            var parts = context.children
                .Where(m => !string.Equals(m.GetText(), "."))
                .Reverse()
                .ToList();

            for (var i = 0; i < parts.Count; i++)
            {
                if (i == 0)
                {
                    selectItem.Name = parts[i].GetText();
                }
                else if (i == 1)
                {
                    selectItem.TableName = parts[i].GetText();
                }
                else
                {
                    selectItem.SchemaName += parts[i].GetText();
                }
            }
            return selectItem;
        }

        #region Visitor

        /// <summary>
        /// A value with no expression, such as a star, is copied as raw text; otherwise its
        /// expression tree is walked.
        /// </summary>
        public override StringBuilder VisitSelect_item_value([NotNull] SqlSelectParser.Select_item_valueContext context)
        {
            return context.expression() == null
                ? _builder.Append(context.GetText())
                : Visit(context.expression());
        }

        public override StringBuilder VisitColumn_name([NotNull] SqlSelectParser.Column_nameContext context)
        {
            return _builder.Append(context.GetText());
        }

        /// <summary>
        /// Rebuilds "x [NOT] BETWEEN lo AND hi" with single spaces; keywords keep their source
        /// casing because their token text is copied.
        /// </summary>
        public override StringBuilder VisitExpression_between([NotNull] SqlSelectParser.Expression_betweenContext context)
        {
            Visit(context.expression(0));
            if (context.TOKEN_KEY_NOT() != null)
            {
                _builder.Append($" {context.TOKEN_KEY_NOT().GetText()}");
            }
            _builder.Append($" {context.TOKEN_KEY_BETWEEN().GetText()} ");
            Visit(context.expression(1));
            _builder.Append($" {context.TOKEN_KEY_AND().GetText()} ");
            Visit(context.expression(2));
            return _builder;
        }

        /// <summary>
        /// con is the optional operand after CASE and def is the ELSE result. Each WHEN part adds
        /// its own leading space, so "case x when 1 then 2 end" is rebuilt unchanged.
        /// </summary>
        public override StringBuilder VisitExpression_casewhen([NotNull] SqlSelectParser.Expression_casewhenContext context)
        {
            _builder.Append($"{context.TOKEN_KEY_CASE().GetText()}");
            if (context.con != null)
            {
                _builder.Append(' ');
                Visit(context.con);
            }
            foreach (var item in context.expression_when())
            {
                VisitExpression_when(item);
            }
            if (context.TOKEN_KEY_ELSE() != null)
            {
                _builder.Append($" {context.TOKEN_KEY_ELSE().GetText()} ");
                Visit(context.def);
            }
            _builder.Append($" {context.TOKEN_KEY_END().GetText()}");
            return _builder;
        }

        public override StringBuilder VisitExpression_when([NotNull] SqlSelectParser.Expression_whenContext context)
        {
            _builder.Append($" {context.TOKEN_KEY_WHEN().GetText()} ");
            Visit(context.expression(0));
            _builder.Append($" {context.TOKEN_KEY_THEN().GetText()} ");
            Visit(context.expression(1));
            return _builder;
        }

        /// <summary>
        /// The name expression is visited, then the parentheses token's text is appended verbatim
        /// with no space before it.
        /// </summary>
        public override StringBuilder VisitExpression_function([NotNull] SqlSelectParser.Expression_functionContext context)
        {
            Visit(context.expression());
            _builder.Append(context.TOKEN_PARENTHESES().GetText());
            return _builder;
        }

        public override StringBuilder VisitExpression_in([NotNull] SqlSelectParser.Expression_inContext context)
        {
            Visit(context.expression());
            _builder.Append($" {context.TOKEN_KEY_IN().GetText()} ");
            // Visiting the terminal dispatches to VisitTerminal, which appends its text verbatim.
            Visit(context.TOKEN_PARENTHESES());
            return _builder;
        }

        public override StringBuilder VisitExpression_isnull([NotNull] SqlSelectParser.Expression_isnullContext context)
        {
            Visit(context.expression());
            _builder.Append($" {context.TOKEN_KEY_IS().GetText()}");
            _builder.Append($" {context.TOKEN_KEY_NULL().GetText()}");
            return _builder;
        }

        /// <summary>
        /// The operator is appended with no surrounding spaces, so "a.b" stays "a.b".
        /// </summary>
        public override StringBuilder VisitExpression_dot([NotNull] SqlSelectParser.Expression_dotContext context)
        {
            Visit(context.expression(0));
            _builder.Append($"{context.bop.Text}");
            Visit(context.expression(1));
            return _builder;
        }

        public override StringBuilder VisitExpression_multiplicative([NotNull] SqlSelectParser.Expression_multiplicativeContext context)
        {
            return VisitBinary(context.expression(), context.bop);
        }

        public override StringBuilder VisitExpression_additive([NotNull] SqlSelectParser.Expression_additiveContext context)
        {
            return VisitBinary(context.expression(), context.bop);
        }

        public override StringBuilder VisitExpression_and([NotNull] SqlSelectParser.Expression_andContext context)
        {
            return VisitBinary(context.expression(), context.bop);
        }

        public override StringBuilder VisitExpression_or([NotNull] SqlSelectParser.Expression_orContext context)
        {
            return VisitBinary(context.expression(), context.bop);
        }

        public override StringBuilder VisitExpression_relational([NotNull] SqlSelectParser.Expression_relationalContext context)
        {
            return VisitBinary(context.expression(), context.bop);
        }

        public override StringBuilder VisitExpression_not([NotNull] SqlSelectParser.Expression_notContext context)
        {
            _builder.Append($"{context.TOKEN_KEY_NOT().GetText()} ");
            Visit(context.expression());
            return _builder;
        }

        public override StringBuilder VisitExpression_atom([NotNull] SqlSelectParser.Expression_atomContext context)
        {
            return Visit(context.expression_primary());
        }

        /// <summary>
        /// Primary expressions are copied as raw source text without walking further.
        /// </summary>
        public override StringBuilder VisitExpression_primary([NotNull] SqlSelectParser.Expression_primaryContext context)
        {
            return _builder.Append(context.GetText());
        }

        public override StringBuilder VisitLiteral([NotNull] SqlSelectParser.LiteralContext context)
        {
            return _builder.Append(context.GetText());
        }

        /// <summary>
        /// Fallback for tokens reached through Visit, such as the IN list token.
        /// </summary>
        public override StringBuilder VisitTerminal(Antlr4.Runtime.Tree.ITerminalNode node)
        {
            return _builder.Append(node.GetText());
        }

        /// <summary>
        /// Takes exactly two operands and puts one space on each side of the operator, so "a*b"
        /// becomes "a * b".
        /// </summary>
        private StringBuilder VisitBinary(SqlSelectParser.ExpressionContext[] expressions, IToken bop)
        {
            Visit(expressions[0]);
            _builder.Append($" {bop.Text} ");
            Visit(expressions[1]);
            return _builder;
        }
        #endregion
    }
}
