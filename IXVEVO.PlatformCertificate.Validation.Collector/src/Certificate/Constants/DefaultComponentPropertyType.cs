/*
 * Kinds of component properties, with Manufacturer as 0 and Address as 5.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;

public enum DefaultComponentPropertyType
{
    Manufacturer,
    Model,
    Serial,
    Revision,
    FieldReplaceable,
    Address
}
