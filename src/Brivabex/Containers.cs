/*
 * Returns a shallow copy of a list; a null list throws.
 */
using System.Collections.Generic;

namespace Brivabex
{
    public static class Containers
    {
        public static List<T> MakeCopy<T>(List<T> list)
        {
            return new List<T>(list);
        }
    }
}
