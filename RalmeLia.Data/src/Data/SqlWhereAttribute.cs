/*
 * Adds a fixed condition to a class in one of two forms: a raw condition string, or a left and
 * right operand joined by Operator. RawConditionDefined tells the two forms apart.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class SqlWhereAttribute : Attribute
    {
        public SqlWhereAttribute(string rawCondition)
        {
            this.RawCondition = rawCondition;
            // Set only here, so it is false in the operand form, where RawCondition stays null.
            this.RawConditionDefined = true;

            Check.NotEmpty(rawCondition, nameof(rawCondition));
        }

        public SqlWhereAttribute(string left, string right)
        {
            this.Left = left;
            this.Right = right;
            // Equals unless a named Operator argument overrides it.
            this.Operator = SqlBinaryOperator.Equals;

            Check.NotEmpty(left, nameof(left));
            Check.NotEmpty(right, nameof(right));
        }

        public string RawCondition { get; }

        public string Left { get; }

        public SqlBinaryOperator Operator { get; set; }

        public string Right { get; }

        public bool RawConditionDefined { get; }




    }

}
