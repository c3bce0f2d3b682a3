/*
 * Holds one hardware component as given by the input, with no validation; only Model can be
 * reassigned after construction.
 */
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

public class Component
{
    public ComponentClass ComponentClass { get; }
    public string? Manufacturer { get; }
    public string ManufacturerId { get; }
    public string Model { get; set; }
    public string Serial { get; }
    /// <summary>
    /// Stored as text; the attribute builders treat it as true only when bool.TryParse reads it as
    /// true, so values like "yes" count as false.
    /// </summary>
    public string FieldReplaceable { get; }
    public string? Revision { get; }
    public List<Address>? Addresses { get; }

    public Component(ComponentClass componentClass, string? manufacturer, string manufacturerId, string model, string serial, string fieldReplaceable, string? revision, List<Address>? addresses)
    {
        ComponentClass = componentClass;
        Manufacturer = manufacturer;
        ManufacturerId = manufacturerId;
        Model = model;
        Serial = serial;
        FieldReplaceable = fieldReplaceable;
        Revision = revision;
        Addresses = addresses;
    }
}
