/*
 * Holds a read-only WHERE/HAVING condition copied from a SqlWhereAttribute and tagged with a
 * ModelConditionType. The condition is either raw text or a left operand, an operator and a right
 * operand.
 */
namespace RalmeLia.Data
{
    public class ModelSqlCondition : ISqlWhere, ISqlHaving
    {
        internal ModelSqlCondition(ModelConditionType conditionType, SqlWhereAttribute whereAttribute)
        {
            RawCondition = whereAttribute.RawCondition;
            ConditionType = conditionType;
            Left = whereAttribute.Left;
            Operator = whereAttribute.Operator;
            Right = whereAttribute.Right;
            RawConditionDefined = whereAttribute.RawConditionDefined;
        }

        public string RawCondition { get; }

        public ModelConditionType ConditionType { get; }

        public string Left { get; }

        public SqlBinaryOperator Operator { get; }

        public string Right { get; }

        public bool RawConditionDefined { get; }

        /// <summary>
        /// A null or whitespace-only Right counts as absent.
        /// </summary>
        public bool RightDefined => !string.IsNullOrWhiteSpace(Right);
    }
}
