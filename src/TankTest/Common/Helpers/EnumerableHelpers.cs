using System;
using System.Collections.Generic;
using System.Linq;

namespace TankTest.Common.Helpers
{
    public static class EnumerableHelpers
    {
        /// <summary>
        /// Builds a hierarchy from a flat list: the roots are the items whose parent key matches no
        /// item's key; each item's children are the items whose parent key is its key, in source
        /// order. resultSelector gets the item, its index among its siblings, its depth (0 for a
        /// root) and its children, built the same way.
        /// </summary>
        public static IEnumerable<TSource> RecursiveJoin<TSource, TKey>(this IEnumerable<TSource> source,
            Func<TSource, TKey> parentKeySelector, Func<TSource, TKey> childKeySelector,
            Func<TSource, int, int, IEnumerable<TSource>, TSource> resultSelector)
        {
            List<TSource> items = source.ToList();
            HashSet<TKey> keys = new HashSet<TKey>(items.Select(parentKeySelector));
            ILookup<TKey, TSource> childrenByParent = items.ToLookup(childKeySelector);
            return Join(items.Where(i => !keys.Contains(childKeySelector(i))), childrenByParent, parentKeySelector, resultSelector, 0);
        }

        private static IEnumerable<TSource> Join<TSource, TKey>(IEnumerable<TSource> level, ILookup<TKey, TSource> childrenByParent,
            Func<TSource, TKey> parentKeySelector, Func<TSource, int, int, IEnumerable<TSource>, TSource> resultSelector, int depth)
        {
            return level.Select((item, index) => resultSelector(item, index, depth,
                Join(childrenByParent[parentKeySelector(item)], childrenByParent, parentKeySelector, resultSelector, depth + 1)));
        }
    }
}
