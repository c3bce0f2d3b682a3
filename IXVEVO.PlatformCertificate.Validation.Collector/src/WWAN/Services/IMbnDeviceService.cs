/*
 * Returns device data as a single string, which may be null.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WWAN.Services;

public interface IMbnDeviceService
{
    string? GetData();
}
