using System;
using Antlr4.Runtime.Misc;
using IParseTree = Antlr4.Runtime.Tree.IParseTree;

namespace Common.Grammar.Antlr
{
    /// <summary>
    /// This class provides an empty implementation of <see cref="ICommonParserVisitor{Result}"/>,
    /// which can be extended to create a visitor which only needs to handle a subset
    /// of the available methods.
    /// </summary>
    /// <typeparam name="Result">The return type of the visit operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.7.2")]
    [System.CLSCompliant(false)]
    public class CommonParserBaseVisitor<Result> : Antlr4.Runtime.Tree.AbstractParseTreeVisitor<Result>, ICommonParserVisitor<Result>
    {
        /// <summary>
        /// Visit a parse tree produced by the <c>expression_atom</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_atom([NotNull] CommonParser.Expression_atomContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_parentheses</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_parentheses([NotNull] CommonParser.Expression_parenthesesContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_not</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_not([NotNull] CommonParser.Expression_notContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>identifier</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitIdentifier([NotNull] CommonParser.IdentifierContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_andor</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_andor([NotNull] CommonParser.Expression_andorContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_relational</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_relational([NotNull] CommonParser.Expression_relationalContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_ternary</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_ternary([NotNull] CommonParser.Expression_ternaryContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_multiplicative</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_multiplicative([NotNull] CommonParser.Expression_multiplicativeContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_unitary</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_unitary([NotNull] CommonParser.Expression_unitaryContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_caret</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_caret([NotNull] CommonParser.Expression_caretContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_additive</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_additive([NotNull] CommonParser.Expression_additiveContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_primary</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_primary([NotNull] CommonParser.Expression_primaryContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_new</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_new([NotNull] CommonParser.Expression_newContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_new_props</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_new_props([NotNull] CommonParser.Expression_new_propsContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_assign</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_assign([NotNull] CommonParser.Expression_assignContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_other_function</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_other_function([NotNull] CommonParser.Expression_other_functionContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>expression_list</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitExpression_list([NotNull] CommonParser.Expression_listContext context) { return VisitChildren(context); }

        /// <summary>
        /// Visit a parse tree produced by the <c>literal</c>
        /// labeled alternative in <see cref="CommonParser.expression"/>.
        /// <para>
        /// The default implementation returns the result of calling
        /// <see cref="Antlr4.Runtime.Tree.AbstractParseTreeVisitor{Result}.VisitChildren(Antlr4.Runtime.Tree.IRuleNode)"/>
        /// on <paramref name="context"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public virtual Result VisitLiteral([NotNull] CommonParser.LiteralContext context) { return VisitChildren(context); }
    }
}
