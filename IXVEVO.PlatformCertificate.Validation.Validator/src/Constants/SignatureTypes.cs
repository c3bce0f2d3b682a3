/*
 * Fixed labels that name a signature check and report its outcome as valid or invalid.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public static class SignatureTypes
{
    public const string Signature = "Signature";
    public const string ValidSignature = "Valid signature";
    public const string InvalidSignature = "Invalid signature";
}
