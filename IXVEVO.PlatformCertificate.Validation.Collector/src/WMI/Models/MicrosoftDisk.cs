using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>MSFT_Disk</c> WMI class instance.
    /// </summary>
    public class MicrosoftDisk
    {
        /// <summary>
        /// The disk object path.
        /// It is an unique disk device id.
        /// </summary>
        public string Path { get; init; }

        /// <summary>
        /// The disk location.
        /// Contains the disk slot (e.g. NVMe).
        /// </summary>
        public string Location { get; init; }

        /// <summary>
        /// The disk name.
        /// </summary>
        public string FriendlyName { get; init; }

        /// <summary>
        /// The disk unique ID.
        /// Most of the time it is a Node Qualified Worldwide Name.
        /// </summary>
        public string UniqueId { get; init; }

        /// <summary>
        /// Contains information about the unique ID.
        /// See https://learn.microsoft.com/en-us/windows-hardware/drivers/storage/uniqueid for more details.
        /// </summary>
        public ushort UniqueIdFormat { get; init; }

        /// <summary>
        /// The disk number.
        /// </summary>
        public uint Number { get; init; }

        /// <summary>
        /// The disk serial number.
        /// </summary>
        public string SerialNumber { get; init; }

        /// <summary>
        /// The disk firmware firmware revision. 
        /// </summary>
        public string FirmwareVersion { get; init; }

        /// <summary>
        /// The disk manufacturer.
        /// </summary>
        public string Manufacturer { get; init; }

        /// <summary>
        /// The disk model.
        /// </summary>
        public string Model { get; init; }

        /// <summary>
        /// The amount of bytes used by the disk.
        /// </summary>
        public ulong Size { get; init; }

        /// <summary>
        /// The amount of bytes allocated to this disk.
        /// </summary>
        public ulong AllocatedSize { get; init; }

        /// <summary>
        /// The disk logical sector size.
        /// </summary>
        public uint LogicalSectorSize { get; init; }

        /// <summary>
        /// The disk physical sector size.
        /// </summary>
        public uint PhysicalSectorSize { get; init; }

        /// <summary>
        /// The amount of the free space on the disk.
        /// </summary>
        public ulong LargestFreeExtent { get; init; }

        /// <summary>
        /// The number of partitions on the disk.
        /// </summary>
        public uint NumberOfPartitions { get; init; }

        /// <summary>
        /// The disk provisioning type.
        /// </summary>
        public ushort ProvisioningType { get; init; }

        /// <summary>
        /// Represents current disk operational status.
        /// See https://learn.microsoft.com/en-us/windows-hardware/drivers/ifs/msft-disk for more details.
        /// </summary>
        public ushort[] OperationalStatus { get; init; }

        /// <summary>
        /// Represents the disk health status.
        /// See https://learn.microsoft.com/en-us/windows-hardware/drivers/ifs/msft-disk for more details.
        /// </summary>
        public ushort HealthStatus { get; init; }

        /// <summary>
        /// Represents the disk connection type.
        /// </summary>
        public ushort BusType { get; init; }

        /// <summary>
        /// The disk partition style.
        /// </summary>
        public ushort PartitionStyle { get; init; }

        /// <summary>
        /// The disk signature.
        /// Valid for MBR disks only.
        /// </summary>
        public uint Signature { get; init; }

        /// <summary>
        /// The disk GUID.
        /// Valid for GPT disks only.
        /// </summary>
        public string Guid { get; init; }

        /// <summary>
        /// Determines if this disk is offline.
        /// </summary>
        public bool IsOffline { get; init; }

        /// <summary>
        /// Represents the reason this disk is offline.
        /// </summary>
        public ushort OfflineReason { get; init; }

        /// <summary>
        /// Determines if the disk is read only.
        /// </summary>
        public bool IsReadOnly { get; init; }

        /// <summary>
        /// Determines if the disk contains the system volume.
        /// </summary>
        public bool IsSystem { get; init; }

        /// <summary>
        /// Determines if the disk is member of a cluster.
        /// </summary>
        public bool IsClustered { get; init; }

        /// <summary>
        /// Determines if the disk contains the boot volume.
        /// </summary>
        public bool IsBoot { get; init; }

        /// <summary>
        /// Determines if the current boot loader is stored on this disk.
        /// </summary>
        public bool BootFromDisk { get; init; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Every field takes part, so two readings of the same disk compare equal only if all
            // values match, including volatile ones such as LargestFreeExtent, AllocatedSize and
            // OperationalStatus. OperationalStatus is compared element by element.
            return obj is MicrosoftDisk other
                   && string.Equals(Path, other.Path, StringComparison.Ordinal)
                   && string.Equals(Location, other.Location, StringComparison.Ordinal)
                   && string.Equals(FriendlyName, other.FriendlyName, StringComparison.Ordinal)
                   && string.Equals(UniqueId, other.UniqueId, StringComparison.Ordinal)
                   && UniqueIdFormat == other.UniqueIdFormat
                   && Number == other.Number
                   && string.Equals(SerialNumber, other.SerialNumber, StringComparison.Ordinal)
                   && string.Equals(FirmwareVersion, other.FirmwareVersion, StringComparison.Ordinal)
                   && string.Equals(Manufacturer, other.Manufacturer, StringComparison.Ordinal)
                   && string.Equals(Model, other.Model, StringComparison.Ordinal)
                   && Size == other.Size
                   && AllocatedSize == other.AllocatedSize
                   && LogicalSectorSize == other.LogicalSectorSize
                   && PhysicalSectorSize == other.PhysicalSectorSize
                   && LargestFreeExtent == other.LargestFreeExtent
                   && NumberOfPartitions == other.NumberOfPartitions
                   && ProvisioningType == other.ProvisioningType
                   && EnumerableUtility.SequenceEqual(OperationalStatus, other.OperationalStatus)
                   && HealthStatus == other.HealthStatus
                   && BusType == other.BusType
                   && PartitionStyle == other.PartitionStyle
                   && Signature == other.Signature
                   && string.Equals(Guid, other.Guid, StringComparison.Ordinal)
                   && IsOffline == other.IsOffline
                   && OfflineReason == other.OfflineReason
                   && IsReadOnly == other.IsReadOnly
                   && IsSystem == other.IsSystem
                   && IsClustered == other.IsClustered
                   && IsBoot == other.IsBoot
                   && BootFromDisk == other.BootFromDisk;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // HashCode.Combine accepts at most eight values, so a HashCode builder is used for
            // these thirty fields.
            var hashCode = new HashCode();
            // The order of fields here must not depend on input, since the hash is
            // order-sensitive. Keep this list in step with Equals whenever a property is added.
            hashCode.Add(Path);
            hashCode.Add(Location);
            hashCode.Add(FriendlyName);
            hashCode.Add(UniqueId);
            hashCode.Add(UniqueIdFormat);
            hashCode.Add(Number);
            hashCode.Add(SerialNumber);
            hashCode.Add(FirmwareVersion);
            hashCode.Add(Manufacturer);
            hashCode.Add(Model);
            hashCode.Add(Size);
            hashCode.Add(AllocatedSize);
            hashCode.Add(LogicalSectorSize);
            hashCode.Add(PhysicalSectorSize);
            hashCode.Add(LargestFreeExtent);
            hashCode.Add(NumberOfPartitions);
            hashCode.Add(ProvisioningType);
            EnumerableUtility.AddSequence(ref hashCode, OperationalStatus);
            hashCode.Add(HealthStatus);
            hashCode.Add(BusType);
            hashCode.Add(PartitionStyle);
            hashCode.Add(Signature);
            hashCode.Add(Guid);
            hashCode.Add(IsOffline);
            hashCode.Add(OfflineReason);
            hashCode.Add(IsReadOnly);
            hashCode.Add(IsSystem);
            hashCode.Add(IsClustered);
            hashCode.Add(IsBoot);
            hashCode.Add(BootFromDisk);
            return hashCode.ToHashCode();
        }
    }
}
