/*
 * Holds the fixed reason texts reported when a component appears only on the certificate or only
 * on the system.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public static class ErrorReasons
{
    // Error Severity reasons
    public const string ComponentOnlyOnCertificate = "Component on platform certificate not found on system";
    public const string ComponentOnlyOnSystem = "Component found on system but not in platform certificate";
}
