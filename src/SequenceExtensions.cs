/*
 * Extension helpers over int sequences and int arrays.
 */
using System.Collections.Generic;

public static class SequenceExtensions
{
    /// <summary>
    /// The values without the repeats that follow each other: 3,3,5,5,3 gives 3,5,3.
    /// </summary>
    public static IEnumerable<int> DistinctAdjacent(this IEnumerable<int> values)
    {
        // The first flag lets a leading 0 through; without it, that 0 would match last's starting
        // value and be dropped.
        bool first = true;
        int last = 0;
        foreach (int value in values)
        {
            if (first || value != last)
            {
                yield return value;
            }
            first = false;
            last = value;
        }
    }

    public static int RandomPick(this int[] values)
    {
        // Random.Range with ints excludes its maximum, so any index from 0 to Length-1 can come
        // up. The array must hold at least one value.
        return values[UnityEngine.Random.Range(0, values.Length)];
    }
}
