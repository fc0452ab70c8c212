/*
 * Type synchronizer hooks for EvaluateResult values. Convert changes the value with
 * Utils.ChangeType and records the target type, and ToString keeps a null value null.
 */
using RalmeLia.Commons;

namespace RalmeLia.Expressions {
    internal class EvaluateTypeSynchronizer : TypeSynchronizer<EvaluateResult> {

        protected override EvaluateResult Convert(EvaluateResult node, System.Type type) {
            return new EvaluateResult(Utils.ChangeType(node.Value, type), type);
        }

        protected override System.Type GetType(EvaluateResult node) {
            // A declared object type is narrowed to the runtime type of a non-null value and
            // written back to the node, so later calls see the narrowed type. A null value keeps
            // object.
            var type = node.Type;
            if (type == typeof(object) && node.Value != null) {
                type       = node.Value.GetType();
                node.Type = type;
            }

            return type;
        }

        protected override EvaluateResult ToString(EvaluateResult node) {
            return new EvaluateResult(node.Value?.ToString(), typeof(string));
        }
    }
}
