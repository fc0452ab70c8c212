/*
 * A function-call node, rendered as its name followed by its parameter list's text in parentheses;
 * null parameters render as "name()".
 */
namespace DallaVo.Data;

using System;

internal class RefactorMethodNode : RefactorNode
{
    public override string Text => MethodName + "(" + Parameters?.Text + ")";

    public string MethodName { get; set; }

    public RefactorListNode Parameters { get; set; }

    public RefactorMethodNode(string name, RefactorListNode parameters, Type type)
    {
        MethodName = name;
        Parameters = parameters;
        base.Type = type;
    }
}
