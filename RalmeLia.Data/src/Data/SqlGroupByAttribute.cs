/*
 * Class-level list of GROUP BY expressions, with at most one such attribute per type.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class SqlGroupByAttribute : Attribute, ISqlGroupBy
    {
        public SqlGroupByAttribute(params string[] expressions)
        {
            // The params array is stored without copying; calling with no arguments passes an
            // empty array to the check.
            this.GroupByExpressions = expressions;

            Check.NotEmpty(expressions, nameof(expressions));
        }

        public IReadOnlyList<string> GroupByExpressions { get; }

    }

}
