using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Services
{
    /// <summary>
    /// Implementations will parse certificates from the provided locations.
    /// </summary>
    public interface ICertificateReadWriteService
    {
        /// <summary>
        /// Delete platform certificate at specified location.
        /// </summary>
        /// <param name="location">Filename of certificate.</param>
        void DeleteCertificate(string location);

        /// <summary>
        /// Parse the authority key identifier from the extension.
        /// </summary>
        /// <param name="x509ExtensionBase">The extension.</param>
        string GetAuthorityKeyIdentifier(X509ExtensionBase x509ExtensionBase);
        /// <summary>
        /// Overload for the .NET X509Extension type, for callers holding
        /// System.Security.Cryptography certificates rather than BouncyCastle objects.
        /// </summary>
        string GetAuthorityKeyIdentifier(X509Extension x509Extension);
        string GetAuthorityKeyIdentifier(X509Certificate2 x509Certificate2);

        string GetSubjectKeyIdentifier(X509ExtensionBase x509ExtensionBase);
        /// <summary>
        /// Whole-certificate overload. Keep its output format the same as the BouncyCastle overload
        /// so identifiers read through either library compare equal.
        /// </summary>
        string GetSubjectKeyIdentifier(X509Certificate2 x509Certificate2);
        
        /// <summary>
        /// Get extension from X509Certificate2 without throwing.
        /// Returns null if OID not present or any parsing error occurs.
        /// </summary>
        byte[] GetExtensionRawData(X509Certificate2 x509Certificate2, string oid);

        /// <summary>
        /// Parse the subject alternative name from the extension.
        /// </summary>
        /// <param name="x509ExtensionBase">The extension.</param>
        Dictionary<DerObjectIdentifier, string> GetSubjectAlternativeName(X509ExtensionBase x509ExtensionBase);

        /// <summary>
        /// Parse the platform certificate properties from the attributes.
        /// </summary>
        /// <param name="x509Attributes">The attributes</param>
        /// <returns>The collection of values from the TCG Platform Certificate Properties.</returns>
        ICollection<Properties> GetPlatformCertificateProperties(X509Attribute[] x509Attributes);

        /// <summary>
        /// Load certificate from the provided filename.
        /// </summary>
        /// <param name="certificate">Filename of certificate.</param>
        /// <returns>Instance of X509Certificate2 created from filename.</returns>
        X509Certificate2 Load(string certificate);

        /// <summary>
        /// Load certificates from the provided filenames.
        /// </summary>
        /// <param name="certificates">Filenames of certificates.</param>
        /// <returns>Collection of X509Certificate2 created from each filename.</returns>
        ICollection<X509Certificate2> Load(IEnumerable<string> certificates);

        /// <summary>
        /// Load platform certificate.
        /// </summary>
        /// <param name="filename">Filename of certificate.</param>
        /// <param name="useLocalPlatformCertificate">Flag indicating that local platform certificate will be used, instead of UEFI version.</param>
        /// <param name="useOssIntegration">Flag indicating whether to use OSS integration.</param>
        /// <param name="ossUrl">Optional custom URL for the OSS service.</param>
        /// <returns></returns>
        LoadedCertificateData LoadPlatformCertificate(string filename, bool useLocalPlatformCertificate = false, bool useOssIntegration = false, string? ossUrl = null,
                                                    string? ossClientId = null, string? ossClientSecret = null);

        /// <summary>
        /// Generate and install platform certificate in UEFI.
        /// </summary>
        /// <param name="loadedCertificateData">USed to load platform certificate data and install it in UEFI.</param>
        bool InstallPlatformCertificate(LoadedCertificateData loadedCertificateData);

        /// <summary>
        /// Load certificate authority from the provided filename.
        /// </summary>
        /// <param name="filename">Filename of certificate.</param>
        /// <returns>Instance of X509Certificate createed from filename.</returns>
        X509Certificate LoadCertificateAuthority(string filename);
        /// <summary>
        /// Counterpart of LoadCertificateAuthority that takes the certificate's encoded bytes as
        /// base64 text instead of a file name.
        /// </summary>
        X509Certificate LoadCertificateAuthorityFromBase64(string base64Certificate);

        /// <summary>
        /// Create platform certificate data.
        /// </summary>
        /// <param name="platformCertificate">Platform certificate for parsing.</param>
        PlatformCertificateData CreatePlatformCertificateData(X509V2AttributeCertificate platformCertificate);

        /// <summary>
        /// Checks if the provided platform certificate has a valid precheck extension (OID 1.2.840.113556.1.8000.2554.54778.1541116109.58).
        /// This is a pre-check before validating the OID for DICE Chain.
        /// </summary>
        /// <param name="platformCertificate"></param>
        /// <returns></returns>
        bool IsPrecheckOfCertificateValid(X509V2AttributeCertificate platformCertificate);

        /// <summary>
        /// Extract all URL strings from the CRLDistributionPoints extension.
        /// </summary>
        /// <param name="x509ExtensionBase">The CRL Distribution Points extension.</param>
        /// <returns>List of URL strings from CRL Distribution Points.</returns>
        List<string> GetCrlDistributionPoints(X509ExtensionBase x509ExtensionBase);
    }
}
