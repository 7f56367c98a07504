/*
 * Picks random items from a List<T>, using RandomGenerator.RandomBetween for indices;
 * GetRandomElements draws from a copy without repeating a position.
 */
using System.Collections.Generic;

namespace Idle.Battle
{
    public static class ListExtensions
    {
        public static T GetRandomElement<T>(this List<T> list)
        {
            // An empty list has no valid index, so the indexer throws.
            return list[RandomGenerator.RandomBetween(0, list.Count)];
        }

        public static List<T> GetRandomElements<T>(this List<T> list, int count)
        {
            var candidates = new List<T>(list);
            var result = new List<T>();

            // Stops when count is reached or the copy runs out: asking for 5 from 3 items returns
            // 3, and the source list is left unchanged.
            while (result.Count < count && candidates.Count > 0)
            {
                var index = RandomGenerator.RandomBetween(0, candidates.Count);
                result.Add(candidates[index]);
                candidates.RemoveAt(index);
            }

            return result;
        }
    }
}
