/*
 * Contract for reading AIA and root CA URLs from certificates, downloading a CA certificate, and
 * fetching CRL bytes together with the distribution point that was used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface ICertificateProcessingService
{
    string ExtractAiaUrlFromCertificate(X509V2AttributeCertificate certificate);

    string ExtractRootCaUrlFromIcaCertificate(X509Certificate icaCertificate);

    Task<X509Certificate> DownloadCertificateFromUrlAsync(string caUrl);

    (byte[] RevocationList, string UrlUsed) DownloadCrlData(List<string> crlDistributionPoints);
}
