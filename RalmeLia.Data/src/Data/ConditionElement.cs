/*
 * Represents one comparison: a left expression, an operator and a right value typed by
 * SqlRightType, with AndOr holding further elements stitched onto it. Clone keeps this shape and
 * clones every stitched element.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    class ConditionElement : SqlElement
    {
        public ConditionElement(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, bool isUnaided = false)
            : this(left, sqlOperator, right, rightType, "", isUnaided)
        { }

        public ConditionElement(string left, SqlOperator sqlOperator, object right, SqlRightType rightType, string name, bool isUnaided = false)
            : base(name)
        {
            this.Left = left;
            this.Operator = sqlOperator;
            this.Right = right;
            this.RightType = rightType;
            this.IsUnaided = isUnaided;
            // Each stitched element maps to the SqlStitchingType that joins it; elements are the
            // keys, so one element can be stitched only once.
            this.AndOr = new Dictionary<SqlElement, SqlStitchingType>();
        }

        public override SqlElementType ElementType => SqlElementType.Condition;

        public bool IsUnaided { get; }

        public string Left { get; }

        public SqlOperator Operator { get; }

        public object Right { get; }

        public SqlRightType RightType { get; }

        public IDictionary<SqlElement, SqlStitchingType> AndOr { get; private set; }

        /// <summary>
        /// Right is shared with the copy, not cloned; only the AndOr keys are cloned.
        /// </summary>
        public override SqlElement Clone()
        {
            var element = new ConditionElement(this.Left, this.Operator, this.Right, this.RightType, this.ElementName, this.IsUnaided)
            {
                AndOr = this.AndOr.ToDictionary(m => m.Key.Clone(), m => m.Value)
            };
            return element;
        }
    }
}
