/*
 * Contract for checking whether a public-key or attribute certificate is revoked, returning a
 * RevocationResult with an optional reason.
 */
using Org.BouncyCastle.X509;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface ICertificateRevocationService
{
    RevocationResult CheckCertificateRevocation(X509Certificate certificate);

    RevocationResult CheckCertificateRevocation(X509V2AttributeCertificate certificate);
}
