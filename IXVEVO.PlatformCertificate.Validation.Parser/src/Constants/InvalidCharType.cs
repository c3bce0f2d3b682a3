/*
 * Two-valued selector telling whether invalid characters apply to filenames or paths.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Constants
{
    internal enum InvalidCharType
    {
        Filename = 0,
        Path = 1
    }
}
