/*
 * Class-level list of ORDER BY expressions, with at most one such attribute per type.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class SqlOrderByAttribute : Attribute, ISqlOrderBy
    {
        public SqlOrderByAttribute(params string[] expressions)
        {
            // The params array is stored without copying, so the read-only list is a view of it.
            this.OrderByExpressions = expressions;

            Check.NotEmpty(expressions, nameof(expressions));
        }

        public IReadOnlyList<string> OrderByExpressions { get; }


    }
}
