/*
 * Sorts X ascending and reorders Y to match, pairing values by index.
 */
using System;

namespace BriroZo
{
    public static class SortData
    {
        public static void Sort(ref double[] X, ref double[] Y)
        {
            System.Array.Sort(X, Y);
        }
    }
}
