/*
 * Abstract base of the refactored expression tree. Each node carries a CLR Type, two index flags
 * and its rendered Text. Static factory methods create every concrete node kind. MayParenthesize
 * uses the Coexists table to decide when a binary child must be bracketed under a parent operator.
 */
namespace DallaVo.Data;

using System;
using System.Linq;
using System.Collections.Generic;

internal abstract class RefactorNode
{
    /// <summary>
    /// Maps a parent operator to the child operators that may appear under it without brackets.
    /// Keys and entries ignore case, so "or" matches "OR". "-" and "/" have empty sets, so "a*b"
    /// under "/" renders as "(a*b)". AND under OR, and OR under AND, are always bracketed.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, ISet<string>> Coexists = new Dictionary<string, ISet<string>>(StringComparer.OrdinalIgnoreCase)
    {
        ["+"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "+", "-" },
        ["-"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase),
        ["*"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "*", "%", "/" },
        ["%"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "*", "%", "/" },
        ["/"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase),
        ["OR"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "OR" },
        ["AND"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "AND" }
    };

    public virtual Type Type { get; set; }

    /// <summary>
    /// Virtual so that wrapper nodes such as RefactorPreUnaryNode can forward their child's value
    /// instead of storing their own.
    /// </summary>
    public virtual bool HasIndex { get; set; }

    public virtual bool UnkownBranchInIndex { get; set; }

    /// <summary>
    /// The rendered expression, which is also used as the key for StatementTypes lookups.
    /// </summary>
    public abstract string Text { get; }

    protected RefactorNode()
    {
    }

    protected RefactorNode MayParenthesize(RefactorNode node, string opt)
    {
        // A binary child is wrapped in brackets unless its operator shares a precedence group with
        // opt. For example, "a+b" under "+" stays bare, but under "-" or "*" it becomes bracketed.
        if (node is RefactorBinaryNode refactorBinaryNode && (string.IsNullOrWhiteSpace(opt) || !Coexists.TryGetValue(opt, out var value) || !value.Contains(refactorBinaryNode.Operator)))
        {
            // A blank operator, or one missing from the table, also brackets the child. Nodes that
            // are not binary are never wrapped.
            return new RefactorBracketNode(node);
        }
        return node;
    }

    public static RefactorArithmeticNode Arithmetic(string opt, RefactorNode leftNode, RefactorNode rightNode, Type type)
    {
        return new RefactorArithmeticNode(opt, leftNode, rightNode, type);
    }

    public static RefactorRelationNode Relation(string opt, RefactorNode leftNode, RefactorNode rightNode, Type type)
    {
        return new RefactorRelationNode(opt, leftNode, rightNode, type);
    }

    public static RefactorPreUnaryNode Unary(string opt, RefactorNode node, Type type)
    {
        return new RefactorPreUnaryNode(opt, node, type);
    }

    public static RefactorRawNode Raw(string expression, Type type)
    {
        return new RefactorRawNode(expression, type);
    }

    public static RefactorIdentityNode Identity(string expression, Type type)
    {
        return new RefactorIdentityNode(expression, type);
    }

    public static RefactorConstNode Constant(object value, Type type)
    {
        return new RefactorConstNode(value, type);
    }

    public static RefactorBracketNode Bracket(RefactorNode node)
    {
        return new RefactorBracketNode(node);
    }

    public static RefactorForQueryNode ForQuery(string expression, Type type)
    {
        return new RefactorForQueryNode(expression, type);
    }

    public static RefactorMethodNode Method(string name, RefactorListNode parameters, Type type)
    {
        return new RefactorMethodNode(name, parameters, type);
    }

    public static RefactorListNode List(params RefactorNode[] nodes)
    {
        return new RefactorListNode(nodes);
    }

    public static RefactorIfNode If(RefactorNode condition, RefactorNode ifTrue, RefactorNode ifFalse, Type type)
    {
        return new RefactorIfNode(condition, ifTrue, ifFalse, type);
    }

    /// <summary>
    /// whenThens pairs each WHEN value list with its result; elseValue may be null.
    /// </summary>
    public static RefactorCaseNode Case(RefactorNode condition, IEnumerable<(RefactorNode When, RefactorNode Then)> whenThens, RefactorNode elseValue, Type type)
    {
        return new RefactorCaseNode(condition, whenThens, elseValue, type);
    }

    public static RefactorInNode In(RefactorNode condition, RefactorListNode values, bool isNot)
    {
        return new RefactorInNode(condition, values, isNot);
    }

    public static RefactorBetweenNode Between(RefactorNode condition, RefactorNode andLeft, RefactorNode andRight, bool isNot)
    {
        return new RefactorBetweenNode(condition, andLeft, andRight, isNot);
    }

    public static RefactorLikeNode Like(RefactorNode condition, RefactorNode pattern, RefactorNode escape, bool isNot)
    {
        return new RefactorLikeNode(condition, pattern, escape, isNot);
    }

    /// <summary>
    /// Creates a placeholder node; list nodes leave these out of their rendered text.
    /// </summary>
    public static RefactorUnkownNode Unkown(string expression, Type type)
    {
        return new RefactorUnkownNode(expression, type);
    }
}
