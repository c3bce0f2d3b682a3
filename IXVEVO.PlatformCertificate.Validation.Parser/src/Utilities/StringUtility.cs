using System;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    internal static class StringUtility
    {
        /// <summary>
        /// A method that checks if a string contains the searched for value. (Separated for readability and to avoid code duplication)
        /// </summary>
        /// <param name="source">The string that we are working with.</param>
        /// <param name="toCheck">A string to search and find inside the source string.</param>
        /// <param name="comp">Object defining the type of comparison to perform.</param>
        /// <returns>A bool that indicates if the toCheck string was found within the source string.</returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // A null source yields false, because a null compared with >= is false.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>
        /// A method that splits string, based on the characters defined by the passed in separators.
        /// (Separated for readability and to avoid code duplication)
        /// </summary>
        /// <param name="source">The string that we are working with.</param>
        /// <param name="separator">A string to be used to split the source string.</param>
        /// <returns>An array of strings.</returns>
        public static string[] Split(this string source, string separator)
        {
            return source.Split(new[] { separator }, StringSplitOptions.None);
        }
    }
}
