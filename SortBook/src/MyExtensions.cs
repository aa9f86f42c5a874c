/*
 * Adds an in-place Fisher–Yates shuffle that uses a per-thread Random, and an index swap for any
 * IList.
 */
using System.Collections.Generic;
using Random = System.Random;

public static class MyExtensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // k ranges over 0 to n inclusive, so an element may stay where it is.
            int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static void Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
    }
}
