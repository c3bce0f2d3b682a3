/*
 * Reads endorsement certificate bytes from the TPM and checks whether an attribute certificate
 * holder refers to this device.
 */
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;

public interface IEndorsementCertificateService
{
    byte[] LoadEndorsementCertificateFromTpm();

    bool IsCertificateHolderFromDevice(AttributeCertificateHolder certificateHolder);
}
