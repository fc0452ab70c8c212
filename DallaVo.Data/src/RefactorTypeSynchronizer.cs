/*
 * Adapts the generic type synchronizer to RefactorNode: conversions overwrite a node's Type in
 * place and return the same node, and the public two-type GetPriorityType calls the base with
 * false.
 */
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class RefactorTypeSynchronizer : TypeSynchronizer<RefactorNode>
    {
        public Type GetPriorityType(Type left, Type right)
        {
            return GetPriorityType(left, right, false);
        }

        protected override RefactorNode Convert(RefactorNode node, Type type)
        {
            node.Type = type;
            return node;
        }

        protected override Type GetType(RefactorNode node)
        {
            if (node == null)
            {
                return null;
            }
            return node.Type;
        }

        protected override RefactorNode ToString(RefactorNode node)
        {
            node.Type = typeof(string);
            return node;
        }
    }
}
