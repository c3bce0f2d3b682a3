using System;
using System.IO;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    /// <summary>
    /// String helpers for capability strings and installer paths.
    /// </summary>
    public static class StringOperator
    {
        /// <summary>
        /// The text between the first <paramref name="start"/> and the first <paramref name="end"/>
        /// after it; empty when either is missing. Between("a vcp(10 12)mccs", "vcp(", ")mccs") is "10 12".
        /// </summary>
        public static string Between(string value, string start, string end)
        {
            int startIndex = value.IndexOf(start, StringComparison.Ordinal);
            if (startIndex < 0)
            {
                return string.Empty;
            }
            startIndex += start.Length;
            int endIndex = value.IndexOf(end, startIndex, StringComparison.Ordinal);
            return endIndex < 0 ? string.Empty : value.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// The full path of <paramref name="fileName"/> in <paramref name="directoryPath"/>; empty
        /// when either part is empty or not a valid path.
        /// </summary>
        public static string CreatePath(string directoryPath, string fileName)
        {
            if (string.IsNullOrWhiteSpace(directoryPath) || string.IsNullOrWhiteSpace(fileName))
            {
                return string.Empty;
            }
            try
            {
                return Path.GetFullPath(Path.Combine(directoryPath, fileName));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
