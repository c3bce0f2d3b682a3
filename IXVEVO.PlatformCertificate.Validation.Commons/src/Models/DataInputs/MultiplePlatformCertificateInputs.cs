/*
 * Holds the options for handling several platform certificates, with optional OSS settings. The
 * string fields default to empty and are init-only.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;

public record MultiplePlatformCertificateInputs
{
    public bool UseOssIntegration { get; init; }
    public string OssUrl { get; init; } = string.Empty;
    public string OssClientId { get; init; } = string.Empty;
    public string OssClientSecret { get; init; } = string.Empty;
    public string PurchaseOrder { get; init; } = string.Empty;
    public string SerialNumber { get; init; } = string.Empty;
    public string ProductNumber { get; init; } = string.Empty;
    public string ListFile { get; init; } = string.Empty;
    public string OutputFolder { get; init; } = string.Empty;
}
