/*
 * Holds a small immutable set of boolean, string and integer values and gives it value semantics.
 * Equals checks each of the eight properties, comparing strings ordinally, and GetHashCode adds
 * the same eight in the same order, so equal instances hash alike. Empty is a shared all-default
 * instance.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    using System;

    public class Win32Tpm
    {
        /// <summary>
        /// These booleans default to false, so an instance that never sets them cannot be told
        /// apart from one that explicitly set false.
        /// </summary>
        public bool IsActivatedInitialValue { get; init; }
        public bool IsEnabledInitialValue { get; init; }
        public bool IsOwnedInitialValue { get; init; }
        public string SpecVersion { get; init; }
        public string ManufacturerVersion { get; init; }
        public string ManufacturerVersionInfo { get; init; }
        public uint ManufacturerId { get; init; }
        public string PhysicalPresenceVersionInfo { get; init; }

        /// <summary>
        /// Null or a different type gives false. Null strings equal each other but not an empty
        /// string.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is Win32Tpm tpm &&
                this.IsActivatedInitialValue == tpm.IsActivatedInitialValue &&
                this.IsEnabledInitialValue == tpm.IsEnabledInitialValue &&
                this.IsOwnedInitialValue == tpm.IsOwnedInitialValue &&
                string.Equals(this.SpecVersion, tpm.SpecVersion, StringComparison.Ordinal) &&
                string.Equals(this.ManufacturerVersion, tpm.ManufacturerVersion, StringComparison.Ordinal) &&
                string.Equals(this.ManufacturerVersionInfo, tpm.ManufacturerVersionInfo, StringComparison.Ordinal) &&
                this.ManufacturerId == tpm.ManufacturerId && 
                string.Equals(this.PhysicalPresenceVersionInfo, tpm.PhysicalPresenceVersionInfo, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            HashCode hash = new HashCode();
            hash.Add(this.IsActivatedInitialValue);
            hash.Add(this.IsEnabledInitialValue);
            hash.Add(this.IsOwnedInitialValue);
            hash.Add(this.SpecVersion);
            hash.Add(this.ManufacturerVersion);
            hash.Add(this.ManufacturerVersionInfo);
            hash.Add(this.ManufacturerId);
            hash.Add(this.PhysicalPresenceVersionInfo);
            return hash.ToHashCode();
        }

        /// <summary>
        /// All booleans are false, ManufacturerId is 0 and the strings are null; the init-only
        /// properties keep it unchanged.
        /// </summary>
        public static readonly Win32Tpm Empty = new();
    }
}
