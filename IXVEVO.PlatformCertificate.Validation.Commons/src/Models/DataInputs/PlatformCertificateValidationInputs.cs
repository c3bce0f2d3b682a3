/*
 * Holds the options for validating a certificate source, including a no-install flag and OSS
 * settings. The strings default to empty.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;

public record PlatformCertificateValidationInputs
{
    public string Source { get; init; } = string.Empty;
    public bool NoInstall { get; init; }
    public bool UseLocal { get; init; }
    public bool UseOssIntegration { get; init; }
    public string OssUrl { get; init; } = string.Empty;
    public string OssClientId { get; init; } = string.Empty;
    public string OssClientSecret { get; init; } = string.Empty;
}
