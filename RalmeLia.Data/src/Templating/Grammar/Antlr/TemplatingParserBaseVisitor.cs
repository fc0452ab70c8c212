namespace Templating.Grammar.Antlr {
using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using DFA = Antlr4.Runtime.Dfa.DFA;
using Antlr4.Runtime.Tree;

/// <summary>
/// This class provides an empty implementation of <see cref="ITemplatingParserVisitor{Result}"/>,
/// which can be extended to create a visitor which only needs to handle a subset
/// of the available methods.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
[System.CLSCompliant(false)]
public class TemplatingParserBaseVisitor<Result> : AbstractParseTreeVisitor<Result>, ITemplatingParserVisitor<Result> {
public virtual Result VisitPortal([NotNull] TemplatingParser.PortalContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitExpr([NotNull] TemplatingParser.ExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitPartial([NotNull] TemplatingParser.PartialContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitOther([NotNull] TemplatingParser.OtherContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitForeach([NotNull] TemplatingParser.ForeachContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitParentPart([NotNull] TemplatingParser.ParentPartContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitForeachExpr([NotNull] TemplatingParser.ForeachExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitForeachQueryExpr([NotNull] TemplatingParser.ForeachQueryExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitForeachIntoExpr([NotNull] TemplatingParser.ForeachIntoExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitGroupByExpr([NotNull] TemplatingParser.GroupByExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitOrderByExpr([NotNull] TemplatingParser.OrderByExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitObjExpr([NotNull] TemplatingParser.ObjExprContext context) {
		return VisitChildren(context);
	}

	public virtual Result VisitBodyExpr([NotNull] TemplatingParser.BodyExprContext context) {
		return VisitChildren(context);
	}
}
} // namespace Templating.Grammar.Antlr
