using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Utilities;

/// <summary>
/// Reads vendor, device and revision out of a PnP device ID such as
/// PCI\VEN_8086&amp;DEV_15BB&amp;SUBSYS_...&amp;REV_10\3&amp;...; a part that is not there stays empty.
/// </summary>
public static class PnpDeviceIdConverter
{
    public static PnpDeviceIdConversionData Convert(string pnpDeviceId)
    {
        var parts = pnpDeviceId.Split('\\', '&');
        return new PnpDeviceIdConversionData
        {
            Manufacturer = Find(parts, "VEN_"),
            Model = Find(parts, "DEV_"),
            Revision = Find(parts, "REV_")
        };
    }

    private static string Find(string[] parts, string prefix)
    {
        var part = parts.FirstOrDefault(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        return part?.Substring(prefix.Length) ?? string.Empty;
    }
}
