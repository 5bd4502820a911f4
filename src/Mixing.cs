/*
 * Extension method that shuffles a list in place, swapping each position from the end with a
 * random one at or before it.
 */
using System;
using System.Collections.Generic;

public static class Mixing {
    public static void Shuffle<T> (this IList<T> list)
    {
        System.Random rnd = new System.Random();
        for (var i = list.Count; i > 1; i--)
        {
            // Pick random element to swap.
            int j = rnd.Next(i); // 0 <= j <= i-1
            // Swap.
            T tmp = list [j];

            list [j] = list [i - 1];
            list [i - 1] = tmp;
        }
    }
}
