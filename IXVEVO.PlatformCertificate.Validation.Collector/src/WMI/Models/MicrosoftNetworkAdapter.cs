using System;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>MSFT_NetAdapter</c>  WMI class instance.
    /// </summary>
    public class MicrosoftNetworkAdapter
    {
        /// <summary>
        /// The network adapter name.
        /// </summary>
        public string Name { get; init; }
        
        /// <summary>
        /// The adapter unique identifier (e.g. PCI\VEN_8086&DEV_15BB&SUBSYS_861C8086&REV_31\3&11583331&0&FC420502).
        /// </summary>
        public string PnpDeviceId { get; init; }

        /// <summary>
        /// The network adapter MAC address.
        /// </summary>
        public string PermanentAddress  { get; init; }

        /// <summary>
        /// The windows network connection.
        /// </summary>
        public string InterfaceName  { get; init; }

        /// <summary>
        /// The network connection type (e.g. 6 for Ethernet, 71 for Wi-Fi).
        /// </summary>
        public uint? InterfaceType  { get; init; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // InterfaceType is nullable. Two nulls compare equal, while null against any value is
            // unequal.
            return obj is MicrosoftNetworkAdapter other
                && string.Equals(Name, other.Name, StringComparison.Ordinal)
                && string.Equals(PnpDeviceId, other.PnpDeviceId, StringComparison.Ordinal)
                && string.Equals(PermanentAddress, other.PermanentAddress, StringComparison.Ordinal)
                && string.Equals(InterfaceName, other.InterfaceName, StringComparison.Ordinal)
                && InterfaceType == other.InterfaceType;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Uses the same five fields as Equals; keep both lists in step when adding a property.
            var hashCode = new HashCode();
            hashCode.Add(Name);
            hashCode.Add(PnpDeviceId);
            hashCode.Add(PermanentAddress);
            hashCode.Add(InterfaceName);
            hashCode.Add(InterfaceType);
            return hashCode.ToHashCode();
        }
        
        /// <summary>
        /// Represents an empty <see cref="MicrosoftNetworkAdapter"/> instance.
        /// </summary>
        public static readonly MicrosoftNetworkAdapter Empty = new();
    }
}
