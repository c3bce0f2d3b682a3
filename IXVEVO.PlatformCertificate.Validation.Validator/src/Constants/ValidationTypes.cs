/*
 * Fixed labels naming each validation area in results; TpmCredentialsValidationResult uses
 * TpmCredentials as its Type, and PlatformCertificate has the same text as the matching
 * certificate type.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public static class ValidationTypes
{
    public const string AllComponents = "All Components";
    public const string CertificateChain = "Certificate Chain";
    public const string PlatformAttributes = "Platform Attributes";
    public const string PlatformCertificate = "Platform Certificate";
    public const string Properties = "Properties";
    public const string TpmCredentials = "TPM Credentials";
}
