using System;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>MSFT_Partition</c> WMI class instance.
    /// </summary>
    public class MicrosoftPartition
    {
        /// <summary>
        /// The disk number.
        /// </summary>
        public uint DiskNumber { get; init; }

        /// <summary>
        /// The partition number.
        /// </summary>
        public uint PartitionNumber { get; init; }

        /// <summary>
        /// The partition drive letter.
        /// </summary>
        public char? DriveLetter { get; init; }

        /// <summary>
        /// All assigned access paths for the partition.
        /// </summary>
        public string[] AccessPaths { get; init; }

        /// <summary>
        /// Represents the partition operational status.
        /// See https://learn.microsoft.com/en-us/windows-hardware/drivers/ifs/msft-partition for more details.
        /// </summary>
        public ushort OperationalStatus { get; init; }

        /// <summary>
        /// Represents the current transition state of the partition.
        /// </summary>
        public ushort TransitionState { get; init; }

        /// <summary>
        /// The amount of bytes allocated to this partition.
        /// </summary>
        public ulong Size { get; init; }

        /// <summary>
        /// The partition type, if the associated partition style is MBR.
        /// </summary>
        public ushort MbrType { get; init; }

        /// <summary>
        /// The partition GUID if the associated partition style is GPT.
        /// </summary>
        public string GptType { get; init; }

        /// <summary>
        /// The globally unique identifier for the partition.
        /// </summary>
        public string Guid { get; init; }

        /// <summary>
        /// Determines if the partition is read only.
        /// </summary>
        public bool IsReadOnly { get; init; }

        /// <summary>
        /// Determines if the partition is offline.
        /// </summary>
        public bool IsOffline { get; init; }

        /// <summary>
        /// Determines if the partition contains the system volume.
        /// </summary>
        public bool IsSystem { get; init; }

        /// <summary>
        /// Determines if the partition contains the boot volume.
        /// </summary>
        public bool IsBoot { get; init; }

        /// <summary>
        /// Determines whether the partition is set as the active primary partition.
        /// </summary>
        public bool IsActive { get; init; }

        /// <summary>
        /// Determines whether the partition is hidden.
        /// </summary>
        public bool IsHidden { get; init; }

        /// <summary>
        /// Determines if the partition is a shadow copy.
        /// </summary>
        public bool IsShadowCopy { get; init; }

        /// <summary>
        /// Determines if there is no default drive letter for the partition.
        /// </summary>
        public bool NoDefaultDriveLetter { get; init; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // AccessPaths takes no part in equality, so two partitions that differ only in their
            // access paths compare equal. DriveLetter is nullable: a partition with no letter
            // equals only another partition with no letter.
            return obj is MicrosoftPartition other
                   && DiskNumber == other.DiskNumber
                   && PartitionNumber == other.PartitionNumber
                   && DriveLetter == other.DriveLetter
                   && OperationalStatus == other.OperationalStatus
                   && TransitionState == other.TransitionState
                   && Size == other.Size
                   && MbrType == other.MbrType
                   && string.Equals(GptType, other.GptType, StringComparison.Ordinal)
                   && string.Equals(Guid, other.Guid, StringComparison.Ordinal)
                   && IsReadOnly == other.IsReadOnly
                   && IsOffline == other.IsOffline
                   && IsSystem == other.IsSystem
                   && IsBoot == other.IsBoot
                   && IsActive == other.IsActive
                   && IsHidden == other.IsHidden
                   && IsShadowCopy == other.IsShadowCopy
                   && NoDefaultDriveLetter == other.NoDefaultDriveLetter;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Uses the same field set as Equals, also leaving out AccessPaths, so equal partitions
            // hash alike.
            var hashCode = new HashCode();
            hashCode.Add(DiskNumber);
            hashCode.Add(PartitionNumber);
            hashCode.Add(DriveLetter);
            hashCode.Add(OperationalStatus);
            hashCode.Add(TransitionState);
            hashCode.Add(Size);
            hashCode.Add(MbrType);
            hashCode.Add(GptType);
            hashCode.Add(Guid);
            hashCode.Add(IsReadOnly);
            hashCode.Add(IsOffline);
            hashCode.Add(IsSystem);
            hashCode.Add(IsBoot);
            hashCode.Add(IsActive);
            hashCode.Add(IsHidden);
            hashCode.Add(IsShadowCopy);
            hashCode.Add(NoDefaultDriveLetter);
            return hashCode.ToHashCode();
        }
    }
}
