/*
 * One condition attached to a model. It is either raw SQL text or a left operand, a
 * SqlBinaryOperator and a right side. Flags say whether the raw text and the right side are set,
 * and a ModelConditionType classifies the condition.
 */
namespace RalmeLia.Data
{
    public interface IModelSqlCondition
    {
        string RawCondition { get; }

        string Left { get; }

        SqlBinaryOperator Operator { get; }

        string Right { get; }

        bool RawConditionDefined { get; }

        bool RightDefined { get; }

        ModelConditionType ConditionType { get; }
    }
}
