/*
 * Holds ORDER BY expressions with a single direction flag, IsAsc, applied to all of them.
 */
using System.Linq;

namespace RalmeLia.Data
{
    class OrderElement : SqlElement
    {
        public OrderElement(string[] orderExtensions, bool isAsc)
            : base("")
        {
            this.Expressions = orderExtensions;
            this.IsAsc = isAsc;
        }

        /// <summary>
        /// Used only by Clone, which then sets the fields itself.
        /// </summary>
        private OrderElement(string name)
            : base(name)
        {
        }

        public override SqlElementType ElementType => SqlElementType.OrderBy;

        public string[] Expressions { get; private set; }

        public bool IsAsc { get; private set; }

        public override SqlElement Clone()
        {
            // Expressions is copied with ToArray, so the clone's array can change without touching
            // this one.
            var element = new OrderElement(this.ElementName)
            {
                Expressions = this.Expressions.ToArray(),
                IsAsc = this.IsAsc
            };
            return element;
        }
    }
}
