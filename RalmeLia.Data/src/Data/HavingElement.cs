/*
 * Wraps a ConditionElement for the HAVING clause; every constructor ends at the last one, which
 * takes the element name from the condition.
 */
using System;

namespace RalmeLia.Data
{
    class HavingElement : SqlElement
    {
        /// <summary>
        /// Raw clause text becomes a condition with no left side, Equals, and the text as a
        /// Clause-typed right value.
        /// </summary>
        public HavingElement(string clause, string name)
            : this(null, SqlOperator.Equals, clause, SqlRightType.Clause, name)
        { }

        /// <summary>
        /// The condition is built with isUnaided set to true.
        /// </summary>
        public HavingElement(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, string name = "")
            : this(new ConditionElement(left, sqlOperator, right, rightType, name, true))
        {
        }

        public HavingElement(ConditionElement condition) : base(condition.ElementName)
        {
            this.Condition = condition;
        }

        public override SqlElementType ElementType => SqlElementType.Having;

        public ConditionElement Condition { get; }

        public override SqlElement Clone()
        {
            return new HavingElement((ConditionElement)Condition.Clone());
        }
    }
}
