/*
 * A list that also carries a group key, which lets GroupBy results be rebuilt with their elements
 * reordered. ToString shows the key, or null when the key is null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class Grouping<TKey, TSource> : List<TSource>, IGrouping<TKey, TSource>, IEnumerable<TSource>
    {
        public Grouping(TKey key, IEnumerable<TSource> elements)
        {
            this.Key = key;
            base.AddRange(elements);
        }

        public TKey Key { get; }

        public override string ToString()
        {
            return Key?.ToString();
        }
    }
}
