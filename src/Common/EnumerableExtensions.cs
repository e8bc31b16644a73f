/*
 * Runs an action on each item in order; an empty source runs nothing.
 */
using System;
using System.Collections.Generic;

public static class EnumerableExtensions
{
    public static void Each<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }
}
