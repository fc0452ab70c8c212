/*
 * A raw node marking a placeholder value, which list nodes skip when rendering.
 */
namespace DallaVo.Data;

using System;

internal class RefactorUnkownNode : RefactorRawNode
{
    public RefactorUnkownNode(string expression, Type type)
        : base(expression, type)
    {
    }
}
