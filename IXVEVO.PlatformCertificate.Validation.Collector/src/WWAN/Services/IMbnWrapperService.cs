/*
 * Returns device IDs as a collection of strings.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WWAN.Services;

public interface IMbnWrapperService
{
    ICollection<string> GetDeviceIds();
}
