/*
 * Shared EFI constants: a braced partition-type GUID and a relative certificate directory path.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Constants
{
    public static class Efi
    {
        public const string EfiSystemPartitionGuid = "{C12A7328-F81F-11D2-BA4B-00A0C93EC93B}";
        public const string EfiCertDirectoryPath = "EFI\\tcg\\cert\\platform";
    }
}
