using System.Linq.Expressions;
using System.Reflection;

namespace RalmeLia.Commons
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The property a selector such as m => m.Name reads; a conversion around it (as for
        /// object-typed selectors) is looked through. Any other body gives null.
        /// </summary>
        public static PropertyInfo ExtractProperty(this LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            return (body as MemberExpression)?.Member as PropertyInfo;
        }
    }
}
