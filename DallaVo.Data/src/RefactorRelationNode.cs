/*
 * A binary comparison node whose construction and rendering come wholly from RefactorBinaryNode.
 */
namespace DallaVo.Data;

using System;

internal class RefactorRelationNode : RefactorBinaryNode
{
    public RefactorRelationNode(string opt, RefactorNode leftNode, RefactorNode rightNode, Type type)
        : base(opt, leftNode, rightNode, type)
    {
    }
}
