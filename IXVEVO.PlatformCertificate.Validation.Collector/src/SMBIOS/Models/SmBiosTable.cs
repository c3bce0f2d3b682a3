using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Models;

/// <summary>
/// One SMBIOS structure: its type, its bytes (formatted area and string set) and its strings.
/// </summary>
public class SmBiosTable
{
    public SmBiosType Type { get; set; }

    public byte[] Data { get; set; } = Array.Empty<byte>();

    public List<string> Strings { get; set; } = new List<string>();
}
