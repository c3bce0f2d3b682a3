/*
 * Holds one immutable snapshot of scalar, string and enum values plus one array, and gives it
 * value semantics through matching Equals and GetHashCode overrides. Scalars use == and strings
 * are compared ordinally. The one array property is passed to EnumerableUtility.SequenceEqual in
 * Equals and hashed element by element, because == and an array's own hash work on references.
 * UpgradeMethod is an enum and is compared by its underlying value. Equals and GetHashCode must
 * list the same properties, and init-only setters keep both results fixed once the object is
 * built. Empty is a shared all-default instance.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    using System;
    using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;
    using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

    /// <summary>
    /// Without a declared constructor, strings and the array start as null, numbers at zero,
    /// booleans false and UpgradeMethod at the enum's zero value.
    /// </summary>
    public class Win32Processor
    {
        public ushort AddressWidth { get; init; }
        public ushort Architecture { get; init; }
        public string AssetTag { get; init; }
        public ushort Availability { get; init; }
        public string Caption { get; init; }
        public uint Characteristics { get; init; }
        public uint ConfigManagerErrorCode { get; init; }
        public bool ConfigManagerUserConfig { get; init; }
        public ushort CpuStatus { get; init; }
        public string CreationClassName { get; init; }
        public uint CurrentClockSpeed { get; init; }
        public ushort CurrentVoltage { get; init; }
        public ushort DataWidth { get; init; }
        public string Description { get; init; }
        public string DeviceId { get; init; }
        public bool ErrorCleared { get; init; }
        public string ErrorDescription { get; init; }
        public uint ExtClock { get; init; }
        public ushort Family { get; init; }
        public string InstallDate { get; init; }
        public uint L2CacheSize { get; init; }
        public uint L2CacheSpeed { get; init; }
        public uint L3CacheSize { get; init; }
        public uint L3CacheSpeed { get; init; }
        public uint LastErrorCode { get; init; }
        public ushort Level { get; init; }
        public ushort LoadPercentage { get; init; }
        public string Manufacturer { get; init; }
        public uint MaxClockSpeed { get; init; }
        public string Name { get; init; }
        public uint NumberOfCores { get; init; }
        public uint NumberOfEnabledCore { get; init; }
        public uint NumberOfLogicalProcessors { get; init; }
        public string OtherFamilyDescription { get; init; }
        public string PartNumber { get; init; }
        public string PnpDeviceId { get; init; }
        /// <summary>
        /// Init fixes only the array reference, not its contents, so changing elements of the array
        /// passed in at construction changes this instance's equality and hash.
        /// </summary>
        public ushort[] PowerManagementCapabilities { get; init; }
        public bool PowerManagementSupported { get; init; }
        public string ProcessorId { get; init; }
        public ushort ProcessorType { get; init; }
        public ushort Revision { get; init; }
        public string Role { get; init; }
        public bool SecondLevelAddressTranslationExtensions { get; init; }
        public string SerialNumber { get; init; }
        public string SocketDesignation { get; init; }
        public string Status { get; init; }
        public ushort StatusInfo { get; init; }
        public string Stepping { get; init; }
        public string SystemCreationClassName { get; init; }
        public string SystemName { get; init; }
        public uint ThreadCount { get; init; }
        public string UniqueId { get; init; }
        /// <summary>
        /// Typed as an enum rather than a raw integer. Both == and HashCode.Add work on its
        /// underlying number, so renaming enum members does not change equality results.
        /// </summary>
        public ProcessorUpgradeMethod UpgradeMethod { get; init; }
        public string Version { get; init; }
        public bool VirtualizationFirmwareEnabled { get; init; }
        public bool VmMonitorModeExtensions { get; init; }
        public uint VoltageCaps { get; init; }

        /// <summary>
        /// Null or a different type gives false, and the &amp;&amp; chain stops at the first
        /// mismatch. Strings are compared ordinally, and null equals null but not an empty string.
        /// PowerManagementCapabilities is the one property compared neither with == nor with
        /// string.Equals.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is Win32Processor processor &&
                this.AddressWidth == processor.AddressWidth && 
                this.Architecture == processor.Architecture && 
                string.Equals(this.AssetTag, processor.AssetTag, StringComparison.Ordinal) &&
                this.Availability == processor.Availability && 
                string.Equals(this.Caption, processor.Caption, StringComparison.Ordinal) &&
                this.Characteristics == processor.Characteristics && 
                this.ConfigManagerErrorCode == processor.ConfigManagerErrorCode && 
                this.ConfigManagerUserConfig == processor.ConfigManagerUserConfig && 
                this.CpuStatus == processor.CpuStatus && 
                string.Equals(this.CreationClassName, processor.CreationClassName, StringComparison.Ordinal) && 
                this.CurrentClockSpeed == processor.CurrentClockSpeed && 
                this.CurrentVoltage == processor.CurrentVoltage &&
                this.DataWidth == processor.DataWidth && 
                string.Equals(this.Description, processor.Description, StringComparison.Ordinal) && 
                string.Equals(this.DeviceId, processor.DeviceId, StringComparison.Ordinal) && 
                this.ErrorCleared == processor.ErrorCleared && 
                string.Equals(this.ErrorDescription, processor.ErrorDescription, StringComparison.Ordinal) && 
                this.ExtClock == processor.ExtClock && 
                this.Family == processor.Family && 
                string.Equals(this.InstallDate, processor.InstallDate, StringComparison.Ordinal) && 
                this.L2CacheSize == processor.L2CacheSize && 
                this.L2CacheSpeed == processor.L2CacheSpeed &&
                this.L3CacheSize == processor.L3CacheSize && 
                this.L3CacheSpeed == processor.L3CacheSpeed && 
                this.LastErrorCode == processor.LastErrorCode &&
                this.Level == processor.Level && 
                this.LoadPercentage == processor.LoadPercentage && 
                string.Equals(this.Manufacturer, processor.Manufacturer, StringComparison.Ordinal) && 
                this.MaxClockSpeed == processor.MaxClockSpeed && 
                string.Equals(this.Name, processor.Name, StringComparison.Ordinal) && 
                this.NumberOfCores == processor.NumberOfCores && 
                this.NumberOfEnabledCore == processor.NumberOfEnabledCore && 
                this.NumberOfLogicalProcessors == processor.NumberOfLogicalProcessors &&
                string.Equals(this.OtherFamilyDescription, processor.OtherFamilyDescription, StringComparison.Ordinal) && 
                string.Equals(this.PartNumber, processor.PartNumber, StringComparison.Ordinal) && 
                string.Equals(this.PnpDeviceId, processor.PnpDeviceId, StringComparison.Ordinal) &&
                EnumerableUtility.SequenceEqual(this.PowerManagementCapabilities, processor.PowerManagementCapabilities) && 
                this.PowerManagementSupported == processor.PowerManagementSupported && 
                string.Equals(this.ProcessorId, processor.ProcessorId, StringComparison.Ordinal) && 
                this.ProcessorType == processor.ProcessorType && 
                this.Revision == processor.Revision && 
                string.Equals(this.Role, processor.Role, StringComparison.Ordinal) && 
                this.SecondLevelAddressTranslationExtensions == processor.SecondLevelAddressTranslationExtensions &&
                string.Equals(this.SerialNumber, processor.SerialNumber, StringComparison.Ordinal) && 
                string.Equals(this.SocketDesignation, processor.SocketDesignation, StringComparison.Ordinal) && 
                string.Equals(this.Status, processor.Status, StringComparison.Ordinal) && 
                this.StatusInfo == processor.StatusInfo && 
                string.Equals(this.Stepping, processor.Stepping, StringComparison.Ordinal) && 
                string.Equals(this.SystemCreationClassName, processor.SystemCreationClassName, StringComparison.Ordinal) && 
                string.Equals(this.SystemName, processor.SystemName, StringComparison.Ordinal) && 
                this.ThreadCount == processor.ThreadCount && 
                string.Equals(this.UniqueId, processor.UniqueId, StringComparison.Ordinal) && 
                this.UpgradeMethod == processor.UpgradeMethod && 
                string.Equals(this.Version, processor.Version, StringComparison.Ordinal) && 
                this.VirtualizationFirmwareEnabled == processor.VirtualizationFirmwareEnabled && 
                this.VmMonitorModeExtensions == processor.VmMonitorModeExtensions && 
                this.VoltageCaps == processor.VoltageCaps;
        }

        /// <summary>
        /// Combines properties in the same order that Equals compares them. The array contributes
        /// its elements rather than its reference, because an array's own hash is identity-based,
        /// and two arrays with the same contents would otherwise hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            HashCode hash = new HashCode();
            hash.Add(this.AddressWidth);
            hash.Add(this.Architecture);
            hash.Add(this.AssetTag);
            hash.Add(this.Availability);
            hash.Add(this.Caption);
            hash.Add(this.Characteristics);
            hash.Add(this.ConfigManagerErrorCode);
            hash.Add(this.ConfigManagerUserConfig);
            hash.Add(this.CpuStatus);
            hash.Add(this.CreationClassName);
            hash.Add(this.CurrentClockSpeed);
            hash.Add(this.CurrentVoltage);
            hash.Add(this.DataWidth);
            hash.Add(this.Description);
            hash.Add(this.DeviceId);
            hash.Add(this.ErrorCleared);
            hash.Add(this.ErrorDescription);
            hash.Add(this.ExtClock);
            hash.Add(this.Family);
            hash.Add(this.InstallDate);
            hash.Add(this.L2CacheSize);
            hash.Add(this.L2CacheSpeed);
            hash.Add(this.L3CacheSize);
            hash.Add(this.L3CacheSpeed);
            hash.Add(this.LastErrorCode);
            hash.Add(this.Level);
            hash.Add(this.LoadPercentage);
            hash.Add(this.Manufacturer);
            hash.Add(this.MaxClockSpeed);
            hash.Add(this.Name);
            hash.Add(this.NumberOfCores);
            hash.Add(this.NumberOfEnabledCore);
            hash.Add(this.NumberOfLogicalProcessors);
            hash.Add(this.OtherFamilyDescription);
            hash.Add(this.PartNumber);
            hash.Add(this.PnpDeviceId);
            // A null array adds nothing here, and neither does an empty one, so null and empty
            // produce the same hash; that is allowed, because equal hashes do not require equal
            // objects.
            if (this.PowerManagementCapabilities != null)
            {
                // Elements are added in array order, so [1, 2] and [2, 1] feed different sequences
                // into HashCode and normally give different results.
                foreach (ushort capability in this.PowerManagementCapabilities)
                {
                    hash.Add(capability);
                }
            }
            // The following properties continue in the same running hash right after the array
            // elements, with no length marker in between.
            hash.Add(this.PowerManagementSupported);
            hash.Add(this.ProcessorId);
            hash.Add(this.ProcessorType);
            hash.Add(this.Revision);
            hash.Add(this.Role);
            hash.Add(this.SecondLevelAddressTranslationExtensions);
            hash.Add(this.SerialNumber);
            hash.Add(this.SocketDesignation);
            hash.Add(this.Status);
            hash.Add(this.StatusInfo);
            hash.Add(this.Stepping);
            hash.Add(this.SystemCreationClassName);
            hash.Add(this.SystemName);
            hash.Add(this.ThreadCount);
            hash.Add(this.UniqueId);
            // Adds the enum value, which HashCode hashes through the enum's own hash of its
            // underlying number.
            hash.Add(this.UpgradeMethod);
            hash.Add(this.Version);
            hash.Add(this.VirtualizationFirmwareEnabled);
            hash.Add(this.VmMonitorModeExtensions);
            hash.Add(this.VoltageCaps);
            // The result is seeded per process, so it is only meaningful for in-memory use within
            // one run.
            return hash.ToHashCode();
        }

        /// <summary>
        /// Shared all-default instance that init-only properties keep unchanged. Its
        /// PowerManagementCapabilities is null, so code that reads that array from Empty must
        /// handle null.
        /// </summary>
        public static readonly Win32Processor Empty = new();
    }
}
