namespace SqlSelect.Grammar.Antlr;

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
/// by <see cref="SqlSelectParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
[System.CLSCompliant(false)]
public interface ISqlSelectParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.sqlselect"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSqlselect([NotNull] SqlSelectParser.SqlselectContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.select_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_clause([NotNull] SqlSelectParser.Select_clauseContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.select_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_list([NotNull] SqlSelectParser.Select_listContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.select_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_item([NotNull] SqlSelectParser.Select_itemContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.select_item_value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_item_value([NotNull] SqlSelectParser.Select_item_valueContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.column_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_name([NotNull] SqlSelectParser.Column_nameContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlias([NotNull] SqlSelectParser.AliasContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_atom"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_atom([NotNull] SqlSelectParser.Expression_atomContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_not"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_not([NotNull] SqlSelectParser.Expression_notContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_or"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_or([NotNull] SqlSelectParser.Expression_orContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_relational"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_relational([NotNull] SqlSelectParser.Expression_relationalContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_in([NotNull] SqlSelectParser.Expression_inContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_function"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_function([NotNull] SqlSelectParser.Expression_functionContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_multiplicative"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_multiplicative([NotNull] SqlSelectParser.Expression_multiplicativeContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_isnull"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_isnull([NotNull] SqlSelectParser.Expression_isnullContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_argument"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_argument([NotNull] SqlSelectParser.Expression_argumentContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_casewhen"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_casewhen([NotNull] SqlSelectParser.Expression_casewhenContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_dot"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_dot([NotNull] SqlSelectParser.Expression_dotContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_between"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_between([NotNull] SqlSelectParser.Expression_betweenContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_and"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_and([NotNull] SqlSelectParser.Expression_andContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_additive"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_additive([NotNull] SqlSelectParser.Expression_additiveContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_primary"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_primary([NotNull] SqlSelectParser.Expression_primaryContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.expression_when"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression_when([NotNull] SqlSelectParser.Expression_whenContext context);

	/// <summary>
	/// Visit a parse tree produced by <see cref="SqlSelectParser.literal"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLiteral([NotNull] SqlSelectParser.LiteralContext context);
}
