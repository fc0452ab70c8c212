/*
 * Base for predicate nodes holding a tested condition and a NOT flag. These nodes are always typed
 * bool, and render as the condition's text followed by " NOT" when negated.
 */
namespace DallaVo.Data;

using System;

internal abstract class RefactorSqlSyntaxNode : RefactorNode
{
    public RefactorNode Condition { get; set; }

    public bool IsNot { get; set; }

    public override string Text => Condition?.Text + (IsNot ? " NOT" : "");

    public RefactorSqlSyntaxNode(RefactorNode condition, bool isNot)
    {
        IsNot = isNot;
        Condition = condition;
        base.Type = typeof(bool);
    }
}
