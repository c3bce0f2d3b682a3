/*
 * Lists the environments the validator distinguishes, with Other covering any remaining case.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Constants;

public enum EnvironmentType
{
    Production,
    ITG,
    Dev,
    Other
}
