/*
 * Constants for finding platform certificate files on an EFI system partition.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Constants
{
    public static class Esp
    {
        public const string EspSystemPartitionGuid = "{C12A7328-F81F-11D2-BA4B-00A0C93EC93B}";
        /// <summary>
        /// Relative path with backslash separators, kept literal by the verbatim string.
        /// </summary>
        public const string EspCertDirectoryPath = @"EFI\tcg\cert\platform";
    }
}
