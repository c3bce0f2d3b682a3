/*
 * Produces platform system data, either from Win32 data the caller supplies or by first collecting
 * that data from the current machine.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;

public interface IPlatformCertificateDataService
{
    PlatformCertificateSystemData CreatePlatformData(Win32Data win32Data);

    PlatformCertificateSystemData LoadFromDevice();
}
