/*
 * Finds the caIssuers URL in the Authority Information Access extension of a platform (attribute)
 * certificate or an intermediate CA certificate, downloads a certificate from such a URL, and
 * downloads a CRL from the first distribution point that answers. Both extraction methods share
 * ExtractCaIssuersUrl and differ only in the name put into the error text. All downloads go
 * through the HTTP wrapper, which is HttpClientWrapperService when none is passed. A missing URL
 * or a failed certificate download or parse surfaces as a CryptographicException with a
 * CertificateProcessingError code. CRL failures are only logged and end in a pair of nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Reads the issuer's address (the Authority Information Access caIssuers URL) out of a
/// certificate and downloads issuer certificates and CRLs.
/// </summary>
public class CertificateProcessingService(IHttpClientWrapperService httpClientWrapperService = null) : ICertificateProcessingService
{
    private readonly IHttpClientWrapperService _httpClientWrapperService = httpClientWrapperService ?? new HttpClientWrapperService();

    /// <inheritdoc/>
    public string ExtractAiaUrlFromCertificate(X509V2AttributeCertificate certificate)
    {
        return ExtractCaIssuersUrl(certificate, "platform certificate");
    }

    /// <inheritdoc/>
    public string ExtractRootCaUrlFromIcaCertificate(X509Certificate icaCertificate)
    {
        return ExtractCaIssuersUrl(icaCertificate, "ICA certificate");
    }

    /// <inheritdoc/>
    public async Task<X509Certificate> DownloadCertificateFromUrlAsync(string caUrl)
    {
        try
        {
            Log.Verbose("Downloading certificate from {Url}", caUrl);
            var data = await _httpClientWrapperService.DownloadDataAsync(caUrl);
            // The parser takes DER and PEM alike.
            return new X509CertificateParser().ReadCertificate(data)
                ?? throw new CryptographicException("No certificate in the downloaded data");
        }
        catch (Exception ex)
        {
            // Every failure, including the exception thrown just above for unparsable data, is
            // rewrapped here. Callers therefore see one exception type carrying the URL and the
            // inner message, and the original exception is kept as InnerException.
            throw new CryptographicException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to download certificate from {caUrl}. Reason: {ex.Message}").ToString(), ex);
        }
    }

    /// <inheritdoc/>
    public (byte[] RevocationList, string UrlUsed) DownloadCrlData(List<string> crlDistributionPoints)
    {
        // The distribution points are tried in order; the first that answers is used.
        foreach (var url in crlDistributionPoints ?? [])
        {
            try
            {
                Log.Verbose("Downloading CRL from {Url}", url);
                // Blocks on the async download. An exception from one URL falls into the catch,
                // and the loop moves on to the next URL.
                return (_httpClientWrapperService.DownloadDataAsync(url).GetAwaiter().GetResult(), url);
            }
            catch (Exception ex)
            {
                Log.Warning("Failed to download CRL from {Url}. Reason: {Message}", url, ex.Message);
            }
        }

        // Reached when the list is null, empty or every URL failed, so callers must check for the
        // null array.
        return (null, null);
    }

    private static string ExtractCaIssuersUrl(X509ExtensionBase certificate, string certificateName)
    {
        var extension = certificate.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
        // Only caIssuers entries whose location is a URI name count, and the first such entry
        // wins, so OCSP entries and directory-name locations are skipped. A missing extension
        // gives null.
        var url = extension == null
            ? null
            : AuthorityInformationAccess.GetInstance(X509ExtensionUtilities.FromExtensionValue(extension))
                .GetAccessDescriptions()
                .Where(d => d.AccessMethod.Equals(AccessDescription.IdADCAIssuers) && d.AccessLocation.TagNo == GeneralName.UniformResourceIdentifier)
                .Select(d => d.AccessLocation.Name.ToString())
                .FirstOrDefault();

        if (string.IsNullOrEmpty(url))
        {
            throw new CryptographicException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"No Authority Information Access URL found in the {certificateName}.").ToString());
        }

        return url;
    }
}
