/*
 * Names for device properties; UUID and Feature Byte match the literals used when building
 * platform properties.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;

public static class DevicePropertyNames
{
    public const string Uuid = "UUID";

    public const string FeatureByte = "Feature Byte";

    public const string EpscDeviceId = "SHA384 Digest: EpSC Device ID Cert";
}
