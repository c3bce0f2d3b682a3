using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>MSSmBios_RawSMBiosTables</c> WMI class instance.
    /// </summary>
    public class MicrosoftSmBiosRawTables
    {
        /// <summary>
        /// Determines if this is the active SMBios entry in the firmware.
        /// </summary>
        public bool Active { get; init; }

        /// <summary>
        /// Specifies the DMI specification revision to which the DMI entry conforms.
        /// </summary>
        public byte DmiRevision { get; init; }
        
        /// <summary>
        /// Specifies the SMBios instance name.
        /// </summary>
        public string InstanceName { get; init; }

        /// <summary>
        /// Specifies the size of the DMI table in bytes.
        /// </summary>
        public uint Size { get; init; }

        /// <summary>
        /// Specifies the SMBios data.
        /// </summary>
        public byte[] SmBiosData { get; init; }

        /// <summary>
        /// Specifies the major version of the SMBIOS specification.
        /// </summary>
        public byte SmBiosMajorVersion { get; init; }

        /// <summary>
        /// Specifies the minor version of the DMI specification.
        /// </summary>
        public byte SmBiosMinorVersion { get; init; }

        /// <summary>
        /// Determines if the OS called GetSystemFirmwareTable to retrieve the table.
        /// </summary>
        public bool Used20CallingMethod { get; init; }
        
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // SmBiosData is compared byte by byte, so two readings match only when the raw
            // firmware tables are identical.
            return obj is MicrosoftSmBiosRawTables other
                && Active == other.Active
                && DmiRevision == other.DmiRevision
                && string.Equals(InstanceName, other.InstanceName, StringComparison.Ordinal)
                && Size == other.Size
                && EnumerableUtility.SequenceEqual(SmBiosData, other.SmBiosData)
                && SmBiosMajorVersion == other.SmBiosMajorVersion
                && SmBiosMinorVersion == other.SmBiosMinorVersion
                && Used20CallingMethod == other.Used20CallingMethod;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The order of fields is fixed, because HashCode is order-sensitive; keep this list in
            // step with Equals.
            var hashCode = new HashCode();
            hashCode.Add(Active);
            hashCode.Add(DmiRevision);
            hashCode.Add(InstanceName);
            hashCode.Add(Size);
            EnumerableUtility.AddSequence(ref hashCode, SmBiosData);
            hashCode.Add(SmBiosMajorVersion);
            hashCode.Add(SmBiosMinorVersion);
            hashCode.Add(Used20CallingMethod);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Represents an empty <see cref="MicrosoftSmBiosRawTables"/> instance.
        /// </summary>
        public static readonly MicrosoftSmBiosRawTables Empty = new();
    }
}
