/*
 * Extension that runs an action on each element of a sequence in enumeration order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Utils
{
    public static class UtilExtensions
    {
        public static void ExecForEach<T>([NotNull] this IEnumerable<T> source, [NotNull] Action<T> action)
        {
            foreach (var element in source)
                action(element);
        }
    }
}
