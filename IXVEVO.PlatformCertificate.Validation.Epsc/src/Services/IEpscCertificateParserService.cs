using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Returned arrays are read by position, and EpscCertificateConstants names index 0 Device ID,
    /// 1 Attestation and 2 Device Authentication.
    /// </summary>
    public interface IEpscCertificateParserService
    {
        /// <summary>
        /// Gets EPSC certificates from a passed-in file path
        /// </summary>
        X509Certificate2[] ParseCertificatesFromFile(string filePath);

        /// <summary>
        /// Gets EPSC certificates from BIOS
        /// </summary>
        X509Certificate2[] ParseCertificatesFromBios();

        /// <summary>
        /// Saves EPSC certificates to a file
        /// </summary>
        void SaveCertificatesToFile(X509Certificate2[] certificates, string filePath);
    }
}
