using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WWAN.Services;

/// <summary>
/// Implementation of <see cref="IMbnDeviceService"/> that retrieves WWAN device identifiers.
/// </summary>
public class MbnDeviceService : IMbnDeviceService
{
    private readonly IMbnWrapperService _mbnWrapperService;

    public MbnDeviceService(IMbnWrapperService? mbnWrapperService = null)
    {
        _mbnWrapperService = mbnWrapperService ?? new MbnWrapperService();
    }

    /// <summary>
    /// Retrieves the first available WWAN device identifier returned by the native MBN APIs.
    /// </summary>
    /// <returns>
    /// The first non-empty device identifier reported by the native MBN APIs.
    /// Returns an empty string when no MBN-capable device is present.
    /// </returns>
    public string GetData()
    {
        // Any failure, including COM activation failing on machines without the MBN service,
        // yields an empty string, so callers cannot tell "no device" from "error".
        try
        {
            IEnumerable<string> mbnDeviceIds = _mbnWrapperService.GetDeviceIds();
            // Blank or whitespace-only IDs are skipped rather than returned, so a device that
            // reports an empty ID first does not hide a later usable one.
            return mbnDeviceIds.FirstOrDefault(deviceId => !string.IsNullOrWhiteSpace(deviceId)) ?? string.Empty;
        }
        catch
        {
            // Return empty if any error occurs
            return string.Empty;
        }
    }
}
