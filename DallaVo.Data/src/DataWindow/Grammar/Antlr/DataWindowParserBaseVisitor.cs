using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace DataWindow.Grammar.Antlr
{
	using IToken = Antlr4.Runtime.IToken;
	using ParserRuleContext = Antlr4.Runtime.ParserRuleContext;

	/// <summary>
	/// This class provides an empty implementation of <see cref="IDataWindowParserVisitor{Result}"/>,
	/// which can be extended to create a visitor which only needs to handle a subset
	/// of the available methods.
	/// </summary>
	/// <typeparam name="Result">The return type of the visit operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
    [System.CLSCompliant(false)]
    public class DataWindowParserBaseVisitor<Result> : AbstractParseTreeVisitor<Result>, IDataWindowParserVisitor<Result> {
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expressoin_between</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expressoin_between([NotNull] DataWindowParser.Dw_expressoin_betweenContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_in</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_in([NotNull] DataWindowParser.Dw_expression_inContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_like</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_like([NotNull] DataWindowParser.Dw_expression_likeContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_relational</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_relational([NotNull] DataWindowParser.Dw_expression_relationalContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_andor</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_andor([NotNull] DataWindowParser.Dw_expression_andorContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_not</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_not([NotNull] DataWindowParser.Dw_expression_notContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Dw_expression_parentheses</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_expression_parentheses([NotNull] DataWindowParser.Dw_expression_parenthesesContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_common</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression_primary"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_common([NotNull] DataWindowParser.Expression_commonContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_primary</c>
		/// labeled alternative in <see cref="DataWindowParser.dw_expression_primary"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_primary([NotNull] DataWindowParser.Expression_primaryContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.dw_column"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitDw_column([NotNull] DataWindowParser.Dw_columnContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_isnull_function</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_function_internal"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_isnull_function([NotNull] DataWindowParser.Expression_isnull_functionContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_if_function</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_function_internal"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_if_function([NotNull] DataWindowParser.Expression_if_functionContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_case_function</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_function_internal"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_case_function([NotNull] DataWindowParser.Expression_case_functionContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_case_when"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_case_when([NotNull] DataWindowParser.Expression_case_whenContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.when_value"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitWhen_value([NotNull] DataWindowParser.When_valueContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.when_to"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitWhen_to([NotNull] DataWindowParser.When_toContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.when_is"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitWhen_is([NotNull] DataWindowParser.When_isContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_for_function"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_for_function([NotNull] DataWindowParser.Expression_for_functionContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_for_query</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_for_filter"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_for_query([NotNull] DataWindowParser.Expression_for_queryContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_for_range</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_for_filter"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_for_range([NotNull] DataWindowParser.Expression_for_rangeContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_for_distinct</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_for_filter"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_for_distinct([NotNull] DataWindowParser.Expression_for_distinctContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_list"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_list([NotNull] DataWindowParser.Expression_listContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_atom</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_atom([NotNull] DataWindowParser.Expression_atomContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_parentheses</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_parentheses([NotNull] DataWindowParser.Expression_parenthesesContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_not</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_not([NotNull] DataWindowParser.Expression_notContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.identifier"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitIdentifier([NotNull] DataWindowParser.IdentifierContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_andor</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_andor([NotNull] DataWindowParser.Expression_andorContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_relational</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_relational([NotNull] DataWindowParser.Expression_relationalContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_ternary</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_ternary([NotNull] DataWindowParser.Expression_ternaryContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_multiplicative</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_multiplicative([NotNull] DataWindowParser.Expression_multiplicativeContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_unitary</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_unitary([NotNull] DataWindowParser.Expression_unitaryContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_caret</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_caret([NotNull] DataWindowParser.Expression_caretContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_additive</c>
		/// labeled alternative in <see cref="DataWindowParser.expression"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_additive([NotNull] DataWindowParser.Expression_additiveContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_new"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_new([NotNull] DataWindowParser.Expression_newContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_new_props"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_new_props([NotNull] DataWindowParser.Expression_new_propsContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.expression_assign"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_assign([NotNull] DataWindowParser.Expression_assignContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by the <c>Expression_other_function</c>
		/// labeled alternative in <see cref="DataWindowParser.expression_function"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitExpression_other_function([NotNull] DataWindowParser.Expression_other_functionContext context) { return VisitChildren(context); }
		/// <summary>
		/// Visit a parse tree produced by <see cref="DataWindowParser.literal"/>.
		/// <para>
		/// The default implementation returns the result of calling
		/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/> on <paramref name="context"/>.
		/// </para>
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		public virtual Result VisitLiteral([NotNull] DataWindowParser.LiteralContext context) { return VisitChildren(context); }
	}
} // namespace DataWindow.Grammar.Antlr
