/*
 * Severity names compared as plain strings; the result classes here test only for Warning and
 * treat anything else as critical.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public static class SeverityLevel
{
    public const string None = "None";
    public const string Information = "Information";
    public const string Warning = "Warning";
    public const string Error = "Error";
}
