/*
 * Holds the options for loading one platform certificate from a path, locally or through OSS. The
 * strings default to empty.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;

public record PlatformCertificateDataInputs
{
    public string PlatformCertificatePath { get; init; } = string.Empty;
    public bool UseLocal { get; init; }
    public bool UseOssIntegration { get; init; }
    public string OssUrl { get; init; } = string.Empty;
    public string OssClientId { get; init; } = string.Empty;
    public string OssClientSecret { get; init; } = string.Empty;
}
