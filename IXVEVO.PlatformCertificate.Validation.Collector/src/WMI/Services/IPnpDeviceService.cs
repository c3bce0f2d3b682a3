/*
 * Answers whether the device with a given PnP device ID is removable.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

public interface IPnpDeviceService
{
    bool IsDeviceRemovable(string pnpDeviceId);
}
