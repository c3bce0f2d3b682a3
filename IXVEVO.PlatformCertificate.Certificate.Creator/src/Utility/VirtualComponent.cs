/*
 * Decides whether a component is left out. A graphics component (class 00050002) is excluded when
 * its Manufacturer equals _xenSourceManufacturer and it has no revision. A network component
 * (class 00090002) is excluded when it has neither addresses nor a serial, or when its serial
 * reads as a locally administered MAC. Every other class is kept.
 */
using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Utility
{
    [ExcludeFromCodeCoverage]
    internal static class VirtualComponent
    {
        private const string _xenSourceManufacturer = "5853";
        internal static bool ShouldExcludeComponent(Component component)
        {
            return component.ComponentClass.ComponentClassValue switch
            {
                "00050002" => ShouldExcludeGfxComponent(component),
                "00090002" => ShouldExcludeNicComponent(component),
                _ => false
            };
        }

        private static bool ShouldExcludeNicComponent(Component component)
        {
            // && binds tighter than ||, so this is (no addresses and no serial) or (locally
            // administered serial).
            return (component.Addresses == null || component.Addresses.Count == 0) && 
                   string.IsNullOrEmpty(component.Serial) ||
                   IsLocallyAdministeredMac(component.Serial);
        }

        internal static bool IsLocallyAdministeredMac(string? macAddress)
        {
            if (string.IsNullOrWhiteSpace(macAddress) || macAddress.Length < 2)
            {
                return false;
            }

            // The second hex digit of the first octet carries the locally administered bit (0x02).
            // For example, "02005E..." gives '2' and is excluded, while "001A2B..." gives '0' and
            // is kept.
            return char.ToUpperInvariant(macAddress[1]) switch
            {
                '2' or '3' or '6' or '7' or 'A' or 'B' or 'E' or 'F' => true,
                _ => false
            };
        }

        private static bool ShouldExcludeGfxComponent(Component component)
        {
            return component.Manufacturer == _xenSourceManufacturer && string.IsNullOrEmpty(component.Revision);
        }
    }
}
