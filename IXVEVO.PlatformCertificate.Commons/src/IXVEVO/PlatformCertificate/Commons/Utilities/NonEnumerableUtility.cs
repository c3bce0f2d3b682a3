using System;

namespace IXVEVO.PlatformCertificate.Commons.Utilities
{
    /// <summary>
    /// This class contains quick access functions to compare to non IEnumerables.
    /// </summary>
    public static class NonEnumerableUtility
    {
        /// <summary>
        /// This function calls System.Object.Equals Method(Object, Object).
        /// The main difference is that if first and second are null, it returns true.
        /// </summary>
        /// <typeparam name="T">The type of data contained in first and second.</typeparam>
        /// <param name="expected">Is an Object to compare to second.</param>
        /// <param name="actual">Is an Object to compare to first.</param>
        /// <returns><c>true</c> if the two source Objects are equal; otherwise, <c>false</c>.</returns>
        public static bool IsEqual<T>(T expected, T actual)
        {
            // Both values equal to default(T) count as equal; for value types this means two zeros
            // or two default structs match.
            if(Equals(expected, default(T)) && Equals(actual, default(T))) return true;
            // Uses the expected value's own Equals override, so a null expected with a non-null
            // actual gives false.
            return expected != null && expected.Equals(actual);
        }
    }
}
