using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Commons.Utilities
{
    /// <summary>
    /// This class contains quick access functions to compare IEnumerables.
    /// </summary>
    public static class EnumerableUtility
    {
        /// <summary>
        /// This function calls System.Linq.Enumerable.SequenceEqual Method.
        /// The main difference is that if first and second are null, it returns true. If they are only one, it returns false.
        /// </summary>
        /// <typeparam name="T">The type of data contained in first and second.</typeparam>
        /// <param name="first">Is an IEnumerable<T> to compare to second.</param>
        /// <param name="second">Is an IEnumerable<T> to compare to first.</param>
        /// <returns><c>true</c> if the two source IEnumerable<T>s are equal; otherwise, <c>false</c>.</returns>
        public static bool SequenceEqual<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            // Two nulls count as equal here, unlike Enumerable.SequenceEqual, which throws on a
            // null argument.
            if (first == null && second == null) return true;
            if (first == null || second == null) return false;
            // Order matters: the same elements in a different order compare as unequal.
            return first.SequenceEqual(second);
        }
    }
}
