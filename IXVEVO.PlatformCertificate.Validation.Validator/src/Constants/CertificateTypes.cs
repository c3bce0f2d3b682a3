/*
 * Holds the fixed display labels that name each kind of certificate in validation results, such as
 * root, ICA and endorsement.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public static class CertificateTypes
{
    public const string EndorsementCertificate = "Endorsement Certificate";

    public const string IntermediateCertificateAuthority = "ICA";

    public const string PlatformCertificate = "Platform Certificate";

    public const string RootCertificateAuthority = "Root CA";
}
