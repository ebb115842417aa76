using System;
using System.Collections.Generic;
using System.Linq;

namespace Library.Infrastructure.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
        }

        /// <summary>
        /// Calls the function on each item and drops what it returns.
        /// </summary>
        public static void ForEach<T, TResult>(this IEnumerable<T> source, Func<T, TResult> action)
        {
            foreach (var item in source) action(item);
        }

        /// <summary>
        /// The node and every node below it.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this T node, Func<T, IEnumerable<T>> children)
        {
            if (node == null) yield break;

            yield return node;
            foreach (var descendant in children(node).EmptyIfNull().SelectMany(child => child.Flatten(children)))
                yield return descendant;
        }

        /// <summary>
        /// The node and each next one, until there is none; nothing for no node.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this T node, Func<T, T> next)
        {
            for (var current = node; current != null; current = next(current))
                yield return current;
        }
    }
}
