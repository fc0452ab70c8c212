/*
 * A prefix operator applied to one child, rendered as the operator, a space, then the child's
 * text, as in "NOT x". Both index flags come from the child, and are false when the child is null.
 */
namespace DallaVo.Data;

using System;

internal class RefactorPreUnaryNode : RefactorNode
{
    public virtual string Operator { get; set; }

    public virtual RefactorNode Value { get; set; }

    public override string Text => Operator + " " + Value?.Text;

    public override bool HasIndex => Value?.HasIndex ?? false;

    public override bool UnkownBranchInIndex => Value?.UnkownBranchInIndex ?? false;

    public RefactorPreUnaryNode(string opt, RefactorNode node, Type type)
    {
        Operator = opt;
        base.Type = type;
        Value = node;
    }
}
