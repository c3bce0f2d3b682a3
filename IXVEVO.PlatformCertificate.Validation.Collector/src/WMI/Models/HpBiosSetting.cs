using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>HPBIOS_BIOSEnumeration</c> and <c>HPBIOS_BIOSString</c> WMI class instances.
    /// </summary>
    public class HpBiosSetting
    {
        /// <summary>
        /// The BIOS setting name.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// The BIOS setting value.
        /// </summary>
        public string Value { get; init; }

        /// <summary>
        /// The BIOS setting path. It starts with WMI class name.
        /// </summary>
        public string Path { get; init; }

        /// <summary>
        /// Determines if the BIOS setting can be modified.
        /// </summary>
        public uint IsReadOnly { get; init; }

        /// <summary>
        /// Determines if the BIOS setting value will be displayed in UI.
        /// </summary>
        public uint DisplayInUi { get; init; }
        
        /// <summary>
        /// Determines if the BIOS setting value requires physical presence.
        /// </summary>
        public uint RequiresPhysicalPresence { get; init; }
        
        /// <summary>
        /// The sequence of the BIOS setting in UI or 0.
        /// </summary>
        public uint Sequence { get; init; }

        /// <summary>
        /// The prerequisites of the BIOS setting to be visible in UI.
        /// </summary>
        public string[] Prerequisites { get; init; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Strings are compared ordinally, so a difference in case or culture makes two
            // settings unequal. Prerequisites are compared element by element, not by reference.
            return obj is HpBiosSetting other
                && string.Equals(Name, other.Name, StringComparison.Ordinal)
                && string.Equals(Value, other.Value, StringComparison.Ordinal)
                && string.Equals(Path, other.Path, StringComparison.Ordinal)
                && IsReadOnly == other.IsReadOnly
                && DisplayInUi == other.DisplayInUi
                && RequiresPhysicalPresence == other.RequiresPhysicalPresence
                && Sequence == other.Sequence
                && EnumerableUtility.SequenceEqual(Prerequisites, other.Prerequisites);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Any field added to Equals must also be added here, so that equal settings keep
            // producing equal hashes.
            return HashCode.Combine(Name, Value, Path, IsReadOnly, DisplayInUi, RequiresPhysicalPresence, Sequence, GetPrerequisitesHashCode(Prerequisites));
        }

        private static int GetPrerequisitesHashCode(string[] prerequisites)
        {
            var hash = new HashCode();
            EnumerableUtility.AddSequence(ref hash, prerequisites);
            return hash.ToHashCode();
        }

        /// <summary>
        /// Represents an empty <see cref="HpBiosSetting"/> instance.
        /// </summary>
        public static readonly HpBiosSetting Empty = new ();
    }
}
