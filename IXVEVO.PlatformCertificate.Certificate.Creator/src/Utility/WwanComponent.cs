/*
 * Recognises cellular components either by a cellular class value (00090007, 00090008 or 00090009)
 * or by a manufacturer and model pair in a fixed table, and chooses the class value to report for
 * them.
 */
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Utility
{
    /// <summary>
    /// Helpers for identifying WWAN cards that arrived as unstructured network adapters.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class WwanComponent
    {
        /// <summary>
        /// Each entry pairs a manufacturer and model string with the class to assign; matching is
        /// case-insensitive, and every entry currently maps to 00090009.
        /// </summary>
        private static readonly (string Oem, string ModelName, string ComponentClassValue)[] _wwanHardwareIds =
        {
            ("14C3", "4D75", "00090009"),
            ("03F0", "09C8", "00090009"),
            ("03F0", "01CA", "00090009"),
        };

        internal static bool IsWwanComponent(Component component)
        {
            return IsCellularComponentClass(component.ComponentClass.ComponentClassValue)
                || FindKnownWwanHardware(component) != null;
        }

        /// <summary>
        /// A component already in a cellular class keeps it; otherwise the table entry's class is
        /// used, and 00090009 is the fallback. For example, class 00090002 with Manufacturer "03f0"
        /// and Model "09c8" resolves to 00090009.
        /// </summary>
        internal static string ResolveComponentClassValue(Component component)
        {
            if (IsCellularComponentClass(component.ComponentClass.ComponentClassValue))
            {
                return component.ComponentClass.ComponentClassValue;
            }

            return FindKnownWwanHardware(component)?.ComponentClassValue ?? "00090009";
        }

        private static bool IsCellularComponentClass(string? componentClassValue)
        {
            return componentClassValue is "00090007"
                or "00090008"
                or "00090009";
        }

        /// <summary>
        /// Returns the first matching table entry, or null when none match, which lets
        /// IsWwanComponent treat a null result as unknown hardware.
        /// </summary>
        private static (string Oem, string ModelName, string ComponentClassValue)? FindKnownWwanHardware(Component component)
        {
            foreach (var hardwareId in _wwanHardwareIds)
            {
                if (string.Equals(hardwareId.Oem, component.Manufacturer, System.StringComparison.OrdinalIgnoreCase)
                    && string.Equals(hardwareId.ModelName, component.Model, System.StringComparison.OrdinalIgnoreCase))
                {
                    return hardwareId;
                }
            }

            return null;
        }
    }
}
