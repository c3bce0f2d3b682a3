/*
 * Holds the platform manufacturer, model, optional version and serial strings exactly as given,
 * without validation; the version is the only one allowed to be null.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class Platform
{
    public Platform(string platformManufacturerStr, string platformModel, string? platformVersion, string platformSerial)
    {
        PlatformManufacturerStr = platformManufacturerStr;
        PlatformModel = platformModel;
        PlatformVersion = platformVersion;
        PlatformSerial = platformSerial;
    }

    public string PlatformManufacturerStr { get; }
    public string PlatformModel { get; }
    public string? PlatformVersion { get; }
    public string PlatformSerial { get; }
}
