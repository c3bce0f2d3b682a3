/*
 * Network connection names kept as string constants for comparisons.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;

public static class NetConnectionName
{
    public const string Ethernet = "Ethernet";
    public const string Wifi = "Wi-Fi";
    public const string Bluetooth = "Bluetooth";
}
