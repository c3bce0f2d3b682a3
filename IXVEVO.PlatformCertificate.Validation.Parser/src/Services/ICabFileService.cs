using IXVEVO.PlatformCertificate.Validation.Parser.Models;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Services
{
    /// <summary>
    /// Implementations will load platform certificates from cab files.
    /// </summary>
    public interface ICabFileService
    {
        /// <summary>
        /// Load platform certificates from the provided cab file.
        /// </summary>
        /// <param name="cabFileLocation">Certificate cab file.</param>
        /// <returns>Collection of certificates from cab file.</returns>
        CabFileCertificates Load(string cabFileLocation);
    }
}
