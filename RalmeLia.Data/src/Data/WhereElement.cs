/*
 * Wraps a ConditionElement for the WHERE clause; every constructor ends at the last one, which
 * takes the element name from the condition.
 */
using System;

namespace RalmeLia.Data
{
    class WhereElement : SqlElement
    {
        /// <summary>
        /// Raw clause text becomes a condition with no left side, Equals, and the text as a
        /// Clause-typed right value.
        /// </summary>
        public WhereElement(string clause, string name)
            : this(null, SqlOperator.Equals, clause, SqlRightType.Clause, name)
        { }
        public WhereElement(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, string name = "")
            : this(new ConditionElement(left, sqlOperator, right, rightType, name, true))
        {
        }

        public WhereElement(ConditionElement condition) : base(condition.ElementName)
        {
            this.Condition = condition;
        }

        public override SqlElementType ElementType => SqlElementType.Where;

        /// <summary>
        /// Unlike HavingElement's, this condition can be replaced from inside the assembly.
        /// </summary>
        public ConditionElement Condition { get; internal set; }

        public override SqlElement Clone()
        {
            return new WhereElement((ConditionElement)Condition.Clone());
        }
    }
}
