namespace Templating.Grammar.Antlr
{
    using Antlr4.Runtime.Misc;
    using Antlr4.Runtime.Tree;
    using IToken = Antlr4.Runtime.IToken;

    /// <summary>
    /// This interface defines a complete generic visitor for a parse tree produced
    /// by <see cref="TemplatingParser"/>.
    /// </summary>
    /// <typeparam name="Result">The return type of the visit operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
    [System.CLSCompliant(false)]
    public interface ITemplatingParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.portal"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPortal([NotNull] TemplatingParser.PortalContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpr([NotNull] TemplatingParser.ExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.partial"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPartial([NotNull] TemplatingParser.PartialContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.other"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOther([NotNull] TemplatingParser.OtherContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.foreach"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitForeach([NotNull] TemplatingParser.ForeachContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.parentPart"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitParentPart([NotNull] TemplatingParser.ParentPartContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.foreachExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitForeachExpr([NotNull] TemplatingParser.ForeachExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.foreachQueryExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitForeachQueryExpr([NotNull] TemplatingParser.ForeachQueryExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.foreachIntoExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitForeachIntoExpr([NotNull] TemplatingParser.ForeachIntoExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.groupByExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGroupByExpr([NotNull] TemplatingParser.GroupByExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.orderByExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOrderByExpr([NotNull] TemplatingParser.OrderByExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.objExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitObjExpr([NotNull] TemplatingParser.ObjExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="TemplatingParser.bodyExpr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBodyExpr([NotNull] TemplatingParser.BodyExprContext context);
}
}
