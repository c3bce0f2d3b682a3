/*
 * Decides whether a public-key or attribute certificate is revoked. It reads the certificate's CRL
 * distribution points, downloads the first CRL that answers through ICertificateProcessingService
 * and looks the serial number up in it. Both public overloads go into Check and differ only in the
 * display name used in messages. A certificate with no distribution point passes. A failed
 * download or an unreadable CRL fails the check, so a CRL that cannot be reached is not taken as
 * "not revoked".
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Looks a certificate's serial number up in the CRL named by its CRL distribution points.
/// </summary>
public class CertificateRevocationService(
    ICertificateReadWriteService certificateReadWriteService = null,
    ICertificateProcessingService certificateProcessingService = null,
    ITpmService tpmService = null) : ICertificateRevocationService
{
    private readonly ICertificateReadWriteService _certificateReadWriteService = certificateReadWriteService ?? new CertificateReadWriteService(tpmService: tpmService);
    private readonly ICertificateProcessingService _certificateProcessingService = certificateProcessingService ?? new CertificateProcessingService();

    /// <inheritdoc/>
    public RevocationResult CheckCertificateRevocation(X509Certificate certificate)
    {
        return Check(certificate, certificate.SerialNumber, certificate.SubjectDN.ToString());
    }

    /// <inheritdoc/>
    public RevocationResult CheckCertificateRevocation(X509V2AttributeCertificate certificate)
    {
        return Check(certificate, certificate.SerialNumber, "Platform Certificate");
    }

    private RevocationResult Check(X509ExtensionBase certificate, BigInteger serialNumber, string name)
    {
        List<string> distributionPoints = _certificateReadWriteService.GetCrlDistributionPoints(certificate);

        // A certificate that names no CRL, such as a root, cannot be revoked through one.
        if (distributionPoints.Count == 0)
        {
            return new RevocationResult(true, $"No CRL distribution point in {name}; revocation not checked.");
        }

        var (revocationList, urlUsed) = _certificateProcessingService.DownloadCrlData(distributionPoints);
        // An empty answer is handled as a failed download rather than handed to the parser.
        if (revocationList == null || revocationList.Length == 0)
        {
            return new RevocationResult(false, $"Unable to download the CRL of {name} from {string.Join(", ", distributionPoints)}.");
        }

        try
        {
            // A parse error, or any other exception from the lookup, lands in the catch and fails
            // the check rather than passing it.
            var crl = new X509CrlParser().ReadCrl(revocationList);
            // GetRevokedCertificate gives null when the serial is not on the list, which is the
            // passing case below.
            var entry = crl.GetRevokedCertificate(serialNumber);
            if (entry != null)
            {
                Log.Warning("{Name} is revoked since {RevocationDate} ({Url})", name, entry.RevocationDate, urlUsed);
                return new RevocationResult(false, $"{name} was revoked on {entry.RevocationDate:u} according to {urlUsed}.");
            }

            return new RevocationResult(true);
        }
        catch (Exception ex)
        {
            return new RevocationResult(false, $"Unable to read the CRL of {name} from {urlUsed}. Reason: {ex.Message}");
        }
    }
}
