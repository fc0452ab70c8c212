using System;
using System.CodeDom.Compiler;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace Common.Grammar.Antlr;

[GeneratedCode("ANTLR", "4.7.2")]
[CLSCompliant(false)]
public interface ICommonParserVisitor<Result> : IParseTreeVisitor<Result>
{
    Result VisitExpression_atom([NotNull] CommonParser.Expression_atomContext context);
    Result VisitExpression_parentheses([NotNull] CommonParser.Expression_parenthesesContext context);
    Result VisitExpression_not([NotNull] CommonParser.Expression_notContext context);
    Result VisitIdentifier([NotNull] CommonParser.IdentifierContext context);
    Result VisitExpression_andor([NotNull] CommonParser.Expression_andorContext context);
    Result VisitExpression_relational([NotNull] CommonParser.Expression_relationalContext context);
    Result VisitExpression_ternary([NotNull] CommonParser.Expression_ternaryContext context);
    Result VisitExpression_multiplicative([NotNull] CommonParser.Expression_multiplicativeContext context);
    Result VisitExpression_unitary([NotNull] CommonParser.Expression_unitaryContext context);
    Result VisitExpression_caret([NotNull] CommonParser.Expression_caretContext context);
    Result VisitExpression_additive([NotNull] CommonParser.Expression_additiveContext context);
    Result VisitExpression_primary([NotNull] CommonParser.Expression_primaryContext context);
    Result VisitExpression_new([NotNull] CommonParser.Expression_newContext context);
    Result VisitExpression_new_props([NotNull] CommonParser.Expression_new_propsContext context);
    Result VisitExpression_assign([NotNull] CommonParser.Expression_assignContext context);
    Result VisitExpression_other_function([NotNull] CommonParser.Expression_other_functionContext context);
    Result VisitExpression_list([NotNull] CommonParser.Expression_listContext context);
    Result VisitLiteral([NotNull] CommonParser.LiteralContext context);
}
