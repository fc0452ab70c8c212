/*
 * Defines the expression tree nodes that the policy provider builds in place of evaluated values.
 * Each node renders itself back to text through Text, building SQL-like fragments such as BETWEEN,
 * IN, LIKE, CASE and IF. Nodes also report HasIndex, meaning an index value flows into them. They
 * report UnkownBranchInIndex when only some result branches carry an index. Composite nodes derive
 * both flags from their children, and conditions and WHEN lists are ignored; only result branches
 * count. The provider reads these flags to set parser options and to reconcile method arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    class RefactorArithmeticNode : RefactorBinaryNode
    {
        public RefactorArithmeticNode(string opt, RefactorNode leftNode, RefactorNode rightNode, Type type) 
            : base(opt, leftNode, rightNode, type)
        {
        }

        /// <summary>
        /// Null operands count as having no index, so a + b carries an index when either a or b
        /// does.
        /// </summary>
        public override bool HasIndex => (LeftNode?.HasIndex ?? false) || (RightNode?.HasIndex ?? false);
        /// <summary>
        /// Propagates an unresolved branch from either side without checking whether the two sides
        /// agree with each other.
        /// </summary>
        public override bool UnkownBranchInIndex => (LeftNode?.UnkownBranchInIndex ?? false) || (RightNode?.UnkownBranchInIndex ?? false);
    }

    class RefactorBetweenNode : RefactorSqlSyntaxNode
    {
        public RefactorBetweenNode(RefactorNode condition, RefactorNode andLeft, RefactorNode andRight, bool isNot) 
            : base(condition, isNot)
        {
            AndLeft = andLeft;
            AndRight = andRight;
        }

        public RefactorNode AndLeft { get; set; }

        public RefactorNode AndRight { get; set; }

        /// <summary>
        /// base.Text supplies the leading condition part, giving for example x BETWEEN 1 AND 10; a
        /// null bound renders as an empty slot.
        /// </summary>
        public override string Text => $"{base.Text} BETWEEN {AndLeft?.Text} AND {AndRight?.Text}";
    }

    abstract class RefactorBinaryNode : RefactorNode
    {
        public RefactorBinaryNode(string opt, RefactorNode leftNode, RefactorNode rightNode, Type type)
        {
            Type = type;
            Operator = opt;
            LeftNode = leftNode;
            RightNode = rightNode;
        }

        public virtual string Operator { get; set; }

        public virtual RefactorNode LeftNode { get; set; }

        public virtual RefactorNode RightNode { get; set; }
        /// <summary>
        /// Each operand goes through MayParenthesize with this operator before its Text is taken,
        /// so the result reads left, operator, right separated by single spaces.
        /// </summary>
        public override string Text => $"{MayParenthesize(LeftNode, Operator)?.Text} {Operator} {MayParenthesize(RightNode, Operator)?.Text}";
    }

    class RefactorBracketNode : RefactorNode
    {
        public RefactorBracketNode(RefactorNode node)
        {
            Value = node;
            // The node argument must be non-null because its Type is read here; the type is copied
            // once, so reassigning Value later does not change Type.
            Type = node.Type;
        }

        public RefactorNode Value { get; set; }

        public override string Text => "(" + Value?.Text + ")";

        public override bool HasIndex => Value?.HasIndex ?? false;
        public override bool UnkownBranchInIndex => Value?.UnkownBranchInIndex ?? false;
    }

    class RefactorCaseNode : RefactorNode
    {
        public RefactorCaseNode()
        {
            // Starts with an empty list so the HasIndex and UnkownBranchInIndex loops can run
            // before any branch is added; Condition, Else and Type stay unset.
            WhenThens = new List<(RefactorNode, RefactorNode)>();
        }

        public RefactorCaseNode(RefactorNode condition, IEnumerable<(RefactorNode Whens, RefactorNode Thens)> whenThens, RefactorNode elseValue, Type type)
        {
            Type = type;
            Condition = condition;
            // Materializes the sequence so later reads see a fixed list regardless of what the
            // caller's enumerable does.
            WhenThens = whenThens.ToList();
            Else = elseValue;
        }

        public RefactorNode Condition { get; set; }

        public IList<(RefactorNode Whens, RefactorNode Thens)> WhenThens { get; set; }

        public RefactorNode Else { get; set; }

        /// <summary>
        /// Only THEN values and Else decide the result; the CASE condition and the WHEN values
        /// never contribute. A null THEN value would throw here.
        /// </summary>
        public override bool HasIndex
        {
            get
            {
                bool index = false;
                foreach (var set in WhenThens)
                {
                    var thenValue = set.Thens;
                    index = index || thenValue.HasIndex;
                }
                if (Else != null)
                {
                    index = index || Else.HasIndex;
                }
                return index;
            }
        }

        /// <summary>
        /// True when the CASE carries an index overall but some result branch either has its own
        /// unresolved branch or carries no index. For example, WHEN 1 THEN an indexed value ELSE a
        /// constant gives HasIndex true, and Else lacks an index, so this returns true. A missing
        /// Else is not treated as such a branch.
        /// </summary>
        public override bool UnkownBranchInIndex
        {
            get
            {
                if (HasIndex)
                {
                    // index starts true and is not reassigned in this loop, so each check below
                    // reduces to whether that branch lacks an index.
                    bool index = true;
                    foreach (var set in WhenThens)
                    {
                        var thenValue = set.Thens;
                        if(thenValue.UnkownBranchInIndex)
                        {
                            return true;
                        }
                        if(index && !thenValue.HasIndex)
                        {
                            return true;
                        }
                    }
                    if (Else != null)
                    {
                        if (Else.UnkownBranchInIndex)
                        {
                            return true;
                        }
                        if (index && !Else.HasIndex)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Each Whens entry must be a RefactorListNode or the cast throws. For example, condition
        /// x, WHEN values 1 and 2 with THEN a, and ELSE b render as CASE(x WHEN 1, 2 THEN a ELSE
        /// b).
        /// </summary>
        public override string Text
        {
            get
            {
                string result = Condition?.Text ?? "";
                result += " " + string.Join(" ", WhenThens.Select(x =>
                {
                    var items = ((RefactorListNode)x.Whens).Values;
                    return $"WHEN {string.Join(", ", items.Select(v => v.Text))} " +
                           $"THEN {x.Thens?.Text}";
                }));
                if (Else != null)
                {
                    result += " ELSE " + Else.Text;
                }
                return "CASE(" + result + ")";
            }
        }
    }

    class RefactorConstNode : RefactorNode
    {
        public RefactorConstNode(object value, Type type)
        {
            Type = type;
            Value = value;
        }

        public object Value { get; set; }

        /// <summary>
        /// Emits the value's ToString as-is, so string constants appear with the quotes that the
        /// provider's Constant added.
        /// </summary>
        public override string Text => Value?.ToString();
    }

    class RefactorForQueryNode : RefactorRawNode
    {
        public RefactorForQueryNode(string expression, Type type) 
            : base(expression, type)
        {
        }
    }

    class RefactorIdentityNode : RefactorRawNode
    {
        public RefactorIdentityNode(string expression, Type type)
            : base(expression, type)
        {
        }
    }

    class RefactorIfNode : RefactorNode
    {
        public RefactorIfNode(RefactorNode condition, RefactorNode ifTrue, RefactorNode ifFalse, Type type)
        {
            Condition = condition;
            IfTrue = ifTrue;
            IfFalse = ifFalse;
            Type = type;
        }

        public RefactorNode Condition { get; set; }

        public RefactorNode IfTrue { get; set; }

        public RefactorNode IfFalse { get; set; }

        /// <summary>
        /// A null branch counts as having no index.
        /// </summary>
        public override bool HasIndex => (IfTrue != null && IfTrue.HasIndex) || (IfFalse != null && IfFalse.HasIndex);

        /// <summary>
        /// True when either branch is itself unresolved, or exactly one branch carries an index. An
        /// indexed IfTrue with a constant IfFalse gives true, while both indexed or neither indexed
        /// gives false.
        /// </summary>
        public override bool UnkownBranchInIndex
        {
            get
            {
                if ((IfTrue != null && IfTrue.UnkownBranchInIndex) || (IfFalse != null && IfFalse.UnkownBranchInIndex))
                {
                    return true;
                }
                var left = (IfTrue != null && IfTrue.HasIndex);
                var right = (IfFalse != null && IfFalse.HasIndex);
                return (left || right) && left != right;
            }
        }

        /// <summary>
        /// Renders as IF(cond, a, b), leaving empty slots for null parts.
        /// </summary>
        public override string Text => $"IF({Condition?.Text}, {IfTrue?.Text}, {IfFalse?.Text})";
    }

    class RefactorInNode : RefactorSqlSyntaxNode
    {
        public RefactorInNode(RefactorNode condition, RefactorListNode values, bool isNot)
            : base(condition, isNot)
        {
            Values = values;
        }

        public RefactorListNode Values { get; set; }

        /// <summary>
        /// Wraps the list text in parentheses after the base condition text, as in x IN (1, 2).
        /// </summary>
        public override string Text => base.Text + " IN (" + Values?.Text + ")";
    }

    class RefactorLikeNode : RefactorSqlSyntaxNode
    {
        public RefactorLikeNode(RefactorNode condition, RefactorNode pattern, RefactorNode escape, bool isNot)
            : base(condition, isNot)
        {
            Pattern = pattern;
            Escape = escape;
        }

        public RefactorNode Pattern { get; set; }

        public RefactorNode Escape { get; set; }

        public override string Text
        {
            get
            {
                var result = base.Text + " LIKE " + Pattern?.Text;
                // ESCAPE is appended only when an escape node was supplied; otherwise the output
                // ends at the pattern.
                if (Escape != null)
                {
                    result += " ESCAPE " + Escape.Text;
                }
                return result;
            }
        }
    }
}
