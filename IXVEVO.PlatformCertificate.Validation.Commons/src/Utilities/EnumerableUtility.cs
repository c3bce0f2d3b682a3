/*
 * Null-tolerant sequence helpers: equality where two nulls match but one null does not, and a hash
 * step that feeds elements in order so equal sequences add equal values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class EnumerableUtility
    {
        public static bool SequenceEqual<T>(IEnumerable<T>? first, IEnumerable<T>? second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            // Compares pairwise in order with default equality, so {1,2} and {2,1} differ.
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// The hash counterpart of SequenceEqual: adds the elements in order; null adds nothing.
        /// </summary>
        public static void AddSequence<T>(ref HashCode hash, IEnumerable<T>? items)
        {
            if (items == null)
            {
                return;
            }

            foreach (T item in items)
            {
                hash.Add(item);
            }
        }
    }
}
