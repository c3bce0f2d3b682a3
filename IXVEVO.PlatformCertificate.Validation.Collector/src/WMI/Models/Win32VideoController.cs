/*
 * Holds one Win32_VideoController record in init-only properties that are set in an object
 * initializer and not reassigned afterwards. Equals and GetHashCode give it value semantics over
 * every property, so two instances built from the same data compare equal and act as the same key
 * in a dictionary or hash set. Arrays go through EnumerableUtility in both methods, and strings
 * are compared and hashed ordinally, which keeps the two methods in agreement. The static Empty
 * instance is one shared object with every property left at its default.
 */
using System;

using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Represents video hardware
    /// https://learn.microsoft.com/en-us/previous-versions/windows/desktop/wmicoreprov/win32-videocontroller
    /// </summary>
    public class Win32VideoController
    {
        /// <summary>
        /// Empty record.
        /// </summary>
        public static readonly Win32VideoController Empty = new ();

        /// <summary>
        /// Each property mirrors one Win32_VideoController field. Value-type fields default to zero
        /// and reference fields to null when WMI omits them, so Empty differs from a real adapter
        /// only by the values it leaves unset.
        /// </summary>
        public ushort[]? AcceleratorCapabilities { get; init; }

        /// <summary>
        /// Compared ordinally in Equals and hashed with the default string hash, which is also
        /// ordinal, so "Abc" and "abc" are two different values here and make two records unequal.
        /// </summary>
        public string? AdapterCompatibility { get; init; }

        /// <summary>
        /// Null and an empty string are different values here, because string.Equals treats them as
        /// unequal. A field WMI omitted and a field it returned blank therefore make two otherwise
        /// identical records differ.
        /// </summary>
        public string? AdapterDacType { get; init; }

        /// <summary>
        /// Adapter memory size in bytes as a uint, so it cannot hold more than 4 GiB. Larger
        /// adapters must be clamped or reported some other way before they are stored here.
        /// </summary>
        public uint AdapterRam { get; init; }

        /// <summary>
        /// Stored exactly as read, with no range check, so any ushort from 0 to 65535 is kept and
        /// compared as is.
        /// </summary>
        public ushort Availability { get; init; }

        /// <summary>
        /// Init-only fixes the array reference, not its elements. Changing an element after the
        /// instance has gone into a hash set or become a dictionary key changes its hash code, and
        /// the entry can no longer be found.
        /// </summary>
        public string[]? CapabilityDescriptions { get; init; }

        public string? Caption { get; init; }

        public uint ColorTableEntries { get; init; }

        public uint ConfigManagerErrorCode { get; init; }

        /// <summary>
        /// A non-nullable bool, so an absent value reads as false and cannot be told apart from an
        /// explicit false, neither in Equals nor in the hash.
        /// </summary>
        public bool ConfigManagerUserConfig { get; init; }

        public string? CreationClassName { get; init; }

        public uint CurrentBitsPerPixel { get; init; }

        public uint CurrentHorizontalResolution { get; init; }

        /// <summary>
        /// Held as ulong because a color count can exceed uint. At 32 bits per pixel the count is
        /// 2^32 = 4,294,967,296, one more than uint.MaxValue.
        /// </summary>
        public ulong CurrentNumberOfColors { get; init; }

        public uint CurrentNumberOfColumns { get; init; }

        public uint CurrentNumberOfRows { get; init; }

        public uint CurrentRefreshRate { get; init; }

        public ushort CurrentScanMode { get; init; }

        public uint CurrentVerticalResolution { get; init; }

        public string? Description { get; init; }

        public string? DeviceId { get; init; }

        public uint DeviceSpecificPens { get; init; }

        public uint DitherType { get; init; }

        /// <summary>
        /// Kept as text rather than DateTime, so equality compares the raw characters. The same
        /// instant written in two formats makes two records unequal.
        /// </summary>
        public string? DriverDate { get; init; }

        public string? DriverVersion { get; init; }

        public bool ErrorCleared { get; init; }

        public string? ErrorDescription { get; init; }

        public uint IcmIntent { get;  init; }

        public uint IcmMethod { get; init; }

        public string? InfFilename { get; init; }

        public string? InfSection { get; init; }

        /// <summary>
        /// Same text-only comparison as DriverDate. No parsing happens, so a malformed value is
        /// stored and compared without error.
        /// </summary>
        public string? InstallDate { get; init; }

        public string? InstalledDisplayDrivers { get; init; }

        public uint LastErrorCode { get; init; }

        /// <summary>
        /// Also a uint, so it shares AdapterRam's upper bound of 4,294,967,295.
        /// </summary>
        public uint MaxMemorySupported { get; init; }

        public uint MaxNumberControlled { get; init; }

        public uint MaxRefreshRate { get; init; }

        public uint MinRefreshRate { get; init; }

        public bool Monochrome { get; init; }

        public string? Name { get; init; }

        public ushort NumberOfColorPlanes { get; init; }

        public uint NumberOfVideoPages { get; init; }

        public string? PnpDeviceId { get; init; }

        public ushort[]? PowerManagementCapabilities { get; init; }

        public bool PowerManagementSupported { get; init; }

        public ushort ProtocolSupported { get; init; }

        public uint ReservedSystemPaletteEntries { get; init; }

        public uint SpecificationVersion { get; init; }

        public string? Status { get; init; }

        public ushort StatusInfo { get; init; }

        public string? SystemCreationClassName { get; init; }

        public string? SystemName { get; init; }

        public uint SystemPaletteEntries { get; init; }

        public string? TimeOfLastReset { get; init; }

        public ushort VideoArchitecture { get; init; }

        public ushort VideoMemoryType { get; init; }

        public ushort VideoMode { get; init; }

        public string? VideoModeDescription { get; init; }

        public string? VideoProcessor { get; init; }

        /// <summary>
        /// Value equality over every property. Arrays are compared by content through
        /// EnumerableUtility.SequenceEqual and strings ordinally, so case differences count. When
        /// adding a property, add it both here and in GetHashCode, or two equal records may hash
        /// differently.
        /// </summary>
        public override bool Equals(object? obj)
        {
            // A null array and an empty array are treated as equal or unequal according to
            // EnumerableUtility.SequenceEqual, not by reference. GetHashCode has to stay
            // consistent with that choice.
            return obj is Win32VideoController other &&
                   EnumerableUtility.SequenceEqual(AcceleratorCapabilities, other.AcceleratorCapabilities) &&
                   string.Equals(AdapterCompatibility, other.AdapterCompatibility, StringComparison.Ordinal) &&
                   string.Equals(AdapterDacType, other.AdapterDacType, StringComparison.Ordinal) &&
                   AdapterRam == other.AdapterRam &&
                   Availability == other.Availability &&
                   EnumerableUtility.SequenceEqual(CapabilityDescriptions, other.CapabilityDescriptions) &&
                   string.Equals(Caption, other.Caption, StringComparison.Ordinal) &&
                   ColorTableEntries == other.ColorTableEntries &&
                   ConfigManagerErrorCode == other.ConfigManagerErrorCode &&
                   ConfigManagerUserConfig == other.ConfigManagerUserConfig &&
                   string.Equals(CreationClassName, other.CreationClassName, StringComparison.Ordinal) &&
                   CurrentBitsPerPixel == other.CurrentBitsPerPixel &&
                   CurrentHorizontalResolution == other.CurrentHorizontalResolution &&
                   CurrentNumberOfColors == other.CurrentNumberOfColors &&
                   CurrentNumberOfColumns == other.CurrentNumberOfColumns &&
                   CurrentNumberOfRows == other.CurrentNumberOfRows &&
                   CurrentRefreshRate == other.CurrentRefreshRate &&
                   CurrentScanMode == other.CurrentScanMode &&
                   CurrentVerticalResolution == other.CurrentVerticalResolution &&
                   string.Equals(Description, other.Description, StringComparison.Ordinal) &&
                   string.Equals(DeviceId, other.DeviceId, StringComparison.Ordinal) &&
                   DeviceSpecificPens == other.DeviceSpecificPens &&
                   DitherType == other.DitherType &&
                   string.Equals(DriverDate, other.DriverDate, StringComparison.Ordinal) &&
                   string.Equals(DriverVersion, other.DriverVersion, StringComparison.Ordinal) &&
                   ErrorCleared == other.ErrorCleared &&
                   string.Equals(ErrorDescription, other.ErrorDescription, StringComparison.Ordinal) &&
                   IcmIntent == other.IcmIntent &&
                   IcmMethod == other.IcmMethod &&
                   string.Equals(InfFilename, other.InfFilename, StringComparison.Ordinal) &&
                   string.Equals(InfSection, other.InfSection, StringComparison.Ordinal) &&
                   string.Equals(InstallDate, other.InstallDate, StringComparison.Ordinal) &&
                   string.Equals(InstalledDisplayDrivers, other.InstalledDisplayDrivers, StringComparison.Ordinal) &&
                   LastErrorCode == other.LastErrorCode &&
                   MaxMemorySupported == other.MaxMemorySupported &&
                   MaxNumberControlled == other.MaxNumberControlled &&
                   MaxRefreshRate == other.MaxRefreshRate &&
                   MinRefreshRate == other.MinRefreshRate &&
                   Monochrome == other.Monochrome &&
                   string.Equals(Name, other.Name, StringComparison.Ordinal) &&
                   NumberOfColorPlanes == other.NumberOfColorPlanes &&
                   NumberOfVideoPages == other.NumberOfVideoPages &&
                   string.Equals(PnpDeviceId, other.PnpDeviceId, StringComparison.Ordinal) &&
                   EnumerableUtility.SequenceEqual(PowerManagementCapabilities, other.PowerManagementCapabilities) &&
                   PowerManagementSupported == other.PowerManagementSupported &&
                   ProtocolSupported == other.ProtocolSupported &&
                   ReservedSystemPaletteEntries == other.ReservedSystemPaletteEntries &&
                   SpecificationVersion == other.SpecificationVersion &&
                   string.Equals(Status, other.Status, StringComparison.Ordinal) &&
                   StatusInfo == other.StatusInfo &&
                   string.Equals(SystemCreationClassName, other.SystemCreationClassName, StringComparison.Ordinal) &&
                   string.Equals(SystemName, other.SystemName, StringComparison.Ordinal) &&
                   SystemPaletteEntries == other.SystemPaletteEntries &&
                   string.Equals(TimeOfLastReset, other.TimeOfLastReset, StringComparison.Ordinal) &&
                   VideoArchitecture == other.VideoArchitecture &&
                   VideoMemoryType == other.VideoMemoryType &&
                   VideoMode == other.VideoMode &&
                   string.Equals(VideoModeDescription, other.VideoModeDescription, StringComparison.Ordinal) &&
                   string.Equals(VideoProcessor, other.VideoProcessor, StringComparison.Ordinal);
        }

        /// <summary>
        /// Every string is hashed through HashCode.Add, which uses the default string comparer.
        /// That comparer is ordinal and so matches StringComparison.Ordinal in Equals. If Equals
        /// switched to a case-insensitive comparison, these string lines would need
        /// StringComparer.OrdinalIgnoreCase as well, or equal records would hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            // The fields are combined in declaration order. Any order works, as long as every
            // field that Equals compares is included.
            HashCode hash = default;

            // Arrays are hashed by their elements rather than their reference, so records with
            // equal but distinct arrays land in the same bucket, as Equals requires.
            EnumerableUtility.AddSequence(ref hash, this.AcceleratorCapabilities);
            // HashCode.Add accepts null and mixes in a fixed value for it, so a missing string
            // never throws here.
            hash.Add(this.AdapterCompatibility);
            hash.Add(this.AdapterDacType);
            // Value-type fields are added directly. A zero from an omitted field hashes the same
            // as a real zero, which matches Equals, since it cannot tell them apart either.
            hash.Add(this.AdapterRam);
            hash.Add(this.Availability);
            // The HashCode is a struct, so it is passed by ref and AddSequence mixes its elements
            // into the running state. Passed by value, every element added inside would be lost
            // once the call returns.
            EnumerableUtility.AddSequence(ref hash, this.CapabilityDescriptions);
            hash.Add(this.Caption);
            hash.Add(this.ColorTableEntries);
            hash.Add(this.ConfigManagerErrorCode);
            hash.Add(this.ConfigManagerUserConfig);
            hash.Add(this.CreationClassName);
            hash.Add(this.CurrentBitsPerPixel);
            hash.Add(this.CurrentHorizontalResolution);
            // Add takes the full 64-bit value, so both the low and the high half of the count feed
            // the hash.
            hash.Add(this.CurrentNumberOfColors);
            hash.Add(this.CurrentNumberOfColumns);
            hash.Add(this.CurrentNumberOfRows);
            hash.Add(this.CurrentRefreshRate);
            hash.Add(this.CurrentScanMode);
            hash.Add(this.CurrentVerticalResolution);
            hash.Add(this.Description);
            hash.Add(this.DeviceId);
            hash.Add(this.DeviceSpecificPens);
            hash.Add(this.DitherType);
            hash.Add(this.DriverDate);
            hash.Add(this.DriverVersion);
            hash.Add(this.ErrorCleared);
            hash.Add(this.ErrorDescription);
            hash.Add(this.IcmIntent);
            hash.Add(this.IcmMethod);
            hash.Add(this.InfFilename);
            hash.Add(this.InfSection);
            hash.Add(this.InstallDate);
            hash.Add(this.InstalledDisplayDrivers);
            hash.Add(this.LastErrorCode);
            hash.Add(this.MaxMemorySupported);
            hash.Add(this.MaxNumberControlled);
            hash.Add(this.MaxRefreshRate);
            hash.Add(this.MinRefreshRate);
            hash.Add(this.Monochrome);
            hash.Add(this.Name);
            hash.Add(this.NumberOfColorPlanes);
            hash.Add(this.NumberOfVideoPages);
            hash.Add(this.PnpDeviceId);
            // This array, like the other two, must go through AddSequence. Calling hash.Add on an
            // array would hash its reference and break agreement with Equals for equal but
            // distinct arrays.
            EnumerableUtility.AddSequence(ref hash, this.PowerManagementCapabilities);
            hash.Add(this.PowerManagementSupported);
            hash.Add(this.ProtocolSupported);
            hash.Add(this.ReservedSystemPaletteEntries);
            hash.Add(this.SpecificationVersion);
            hash.Add(this.Status);
            hash.Add(this.StatusInfo);
            hash.Add(this.SystemCreationClassName);
            hash.Add(this.SystemName);
            hash.Add(this.SystemPaletteEntries);
            hash.Add(this.TimeOfLastReset);
            hash.Add(this.VideoArchitecture);
            hash.Add(this.VideoMemoryType);
            hash.Add(this.VideoMode);
            hash.Add(this.VideoModeDescription);
            // Two adapters that differ only in this last field still give different inputs here,
            // so HashCode can separate them. Dropping any line from this method keeps equal
            // records hashing alike, but pairs that differ only in that field would always collide
            // and slow lookups.
            hash.Add(this.VideoProcessor);

            // The result is randomized per process by HashCode, so it must never be persisted or
            // compared across runs.
            return hash.ToHashCode();
        }
    }
}
