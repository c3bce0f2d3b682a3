/*
 * Holds the manufacturer, model and revision taken from a PnP device ID. Each defaults to an empty
 * string instead of null. Equality is ordinal over all three strings, so Empty equals any instance
 * built without setting values.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;

public class PnpDeviceIdConversionData
{
    public string Manufacturer { get; init; } = string.Empty;

    public string Model { get; init; } = string.Empty;

    public string Revision { get; init; } = string.Empty;

    public static readonly PnpDeviceIdConversionData Empty = new();

    public override bool Equals(object? obj)
    {
        return obj is PnpDeviceIdConversionData data &&
               Manufacturer == data.Manufacturer &&
               Model == data.Model &&
               Revision == data.Revision;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Manufacturer, Model, Revision);
    }
}
