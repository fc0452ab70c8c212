/*
 * Supplies the expression-tree forms of the type synchronizer hooks. Conversion builds a Convert
 * node, the type is read from the node's static Type, and string conversion builds a call to
 * object.ToString.
 */
using System.Linq.Expressions;
using RalmeLia.Commons;

namespace RalmeLia.Expressions {
    internal class CompileTypeSynchronizer : TypeSynchronizer<Expression> {

        protected override Expression Convert(Expression node, System.Type type) {
            return Expression.Convert(node, type);
        }

        protected override System.Type GetType(Expression node) {
            return node.Type;
        }

        protected override Expression ToString(Expression node) {
            var callExp            = Expression.Call(node, typeof(object).GetMethod("ToString"));
            var nonNullableValType = node.Type.IsValueType && !node.Type.IsNullable();

            // A value type that is not nullable can never be null, so the call needs no guard.
            if (nonNullableValType) {
                return callExp;
            }

            // For reference and nullable types, the call is wrapped in a null test so that a null
            // operand yields a null string instead of calling ToString on null when the expression
            // runs.
            var conditionExp       = Expression.Equal(Expression.Constant(null, node.Type), node);

            return Expression.Condition(conditionExp, Expression.Constant(null, typeof(string)), callExp);
        }
    }
}
