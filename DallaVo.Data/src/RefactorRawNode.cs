/*
 * A node whose text is exactly the expression string it was built with.
 */
namespace DallaVo.Data;

using System;

internal class RefactorRawNode : RefactorNode
{
    public override string Text => Expression;

    public virtual string Expression { get; set; }

    public RefactorRawNode(string expression, Type type)
    {
        base.Type = type;
        Expression = expression;
    }
}
