namespace DataWindow.Grammar.Antlr;

using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using ICharStream = Antlr4.Runtime.ICharStream;
using ParserRuleContext = Antlr4.Runtime.ParserRuleContext;
using Lexer = Antlr4.Runtime.Lexer;
using ATN = Antlr4.Runtime.Atn.ATN;
using ATNDeserializer = Antlr4.Runtime.Atn.ATNDeserializer;
using ITokenStream = Antlr4.Runtime.ITokenStream;
using IToken = Antlr4.Runtime.IToken;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;


/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="DataWindowParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
[System.CLSCompliant(false)]
public interface IDataWindowParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expressoin_between</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expressoin_between([NotNull] DataWindowParser.Dw_expressoin_betweenContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_in</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_in([NotNull] DataWindowParser.Dw_expression_inContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_like</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_like([NotNull] DataWindowParser.Dw_expression_likeContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_relational</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_relational([NotNull] DataWindowParser.Dw_expression_relationalContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_andor</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_andor([NotNull] DataWindowParser.Dw_expression_andorContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_not</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_not([NotNull] DataWindowParser.Dw_expression_notContext context);

	/// <summary>
	/// Visit a parse tree produced by the <c>dw_expression_parentheses</c>
	/// labeled alternative in <see cref="DataWindowParser.dw_expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_expression_parentheses([NotNull] DataWindowParser.Dw_expression_parenthesesContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_common"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_common([NotNull] DataWindowParser.Expression_commonContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_primary"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_primary([NotNull] DataWindowParser.Expression_primaryContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.dw_column"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDw_column([NotNull] DataWindowParser.Dw_columnContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_isnull_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_isnull_function([NotNull] DataWindowParser.Expression_isnull_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_if_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_if_function([NotNull] DataWindowParser.Expression_if_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_case_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_case_function([NotNull] DataWindowParser.Expression_case_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_case_when"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_case_when([NotNull] DataWindowParser.Expression_case_whenContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.when_value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWhen_value([NotNull] DataWindowParser.When_valueContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.when_to"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWhen_to([NotNull] DataWindowParser.When_toContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.when_is"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWhen_is([NotNull] DataWindowParser.When_isContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_for_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_for_function([NotNull] DataWindowParser.Expression_for_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_for_query"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_for_query([NotNull] DataWindowParser.Expression_for_queryContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_for_range"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_for_range([NotNull] DataWindowParser.Expression_for_rangeContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_for_distinct"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_for_distinct([NotNull] DataWindowParser.Expression_for_distinctContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_list([NotNull] DataWindowParser.Expression_listContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_atom"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_atom([NotNull] DataWindowParser.Expression_atomContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_parentheses"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_parentheses([NotNull] DataWindowParser.Expression_parenthesesContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_not"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_not([NotNull] DataWindowParser.Expression_notContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIdentifier([NotNull] DataWindowParser.IdentifierContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_andor"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_andor([NotNull] DataWindowParser.Expression_andorContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_relational"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_relational([NotNull] DataWindowParser.Expression_relationalContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_ternary"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_ternary([NotNull] DataWindowParser.Expression_ternaryContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_multiplicative"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_multiplicative([NotNull] DataWindowParser.Expression_multiplicativeContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_unitary"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_unitary([NotNull] DataWindowParser.Expression_unitaryContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_caret"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_caret([NotNull] DataWindowParser.Expression_caretContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_additive"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_additive([NotNull] DataWindowParser.Expression_additiveContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_new"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_new([NotNull] DataWindowParser.Expression_newContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_new_props"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_new_props([NotNull] DataWindowParser.Expression_new_propsContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_assign"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_assign([NotNull] DataWindowParser.Expression_assignContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.expression_other_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_other_function([NotNull] DataWindowParser.Expression_other_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="DataWindowParser.literal"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLiteral([NotNull] DataWindowParser.LiteralContext context);
}
