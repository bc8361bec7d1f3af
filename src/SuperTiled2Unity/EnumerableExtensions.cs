/*
 * Treats a null sequence as empty; otherwise Any() only checks for a first element.
 */
using System.Collections.Generic;
using System.Linq;

namespace SuperTiled2Unity
{
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> array)
        {
            if (array == null)
                return true;

            return !array.Any();
        }
    }
}
