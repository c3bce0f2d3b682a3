/*
 * Holds one immutable snapshot of scalar values (strings, unsigned integers and booleans) and
 * gives it value semantics, so two separately built instances count as the same when their
 * contents match. Properties use init accessors, so they are set once in an object initializer and
 * never change afterward, which keeps the hash code stable while an instance sits in a set or
 * dictionary. Equals and GetHashCode walk the same properties in the same order. Any property
 * added to the class must be added to both, or equal objects could land in different hash buckets.
 * Empty is a shared all-default instance.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    using System;
    
    /// <summary>
    /// No constructor is declared, so the implicit parameterless one leaves every string null and
    /// every number zero until an initializer sets them.
    /// </summary>
    public class Win32PhysicalMemory
    {
        public uint Attributes { get; init; }
        public string BankLabel { get; init; }
        public ulong Capacity { get; init; }
        public string Caption { get; init;}
        public uint ConfiguredClockSpeed { get; init; }
        public uint ConfiguredVoltage { get; init; }
        public string CreationClassName { get; init; }
        public ushort DataWidth { get; init; }
        public string Description { get; init; }
        public string DeviceLocator { get; init; }
        public ushort FormFactor { get; init; }
        public bool HotSwappable { get; init; }
        /// <summary>
        /// Kept as text rather than a parsed date, so Equals compares the exact characters; two
        /// strings naming the same moment in different formats make the objects unequal.
        /// </summary>
        public string InstallDate { get; init; }
        public ushort InterleaveDataDepth { get; init; }
        public uint InterleavePosition { get; init; }
        public string Manufacturer { get; init; }
        public uint MaxVoltage { get; init; }
        public ushort MemoryType { get; init; }
        public uint MinVoltage { get; init; }
        public string Model { get; init; }
        public string Name { get; init; }
        public string OtherIdentifyingInfo { get; init; }
        public string PartNumber { get; init; }
        public uint PositionInRow { get; init; }
        public bool PoweredOn { get; init; }
        public bool Removable { get; init; }
        public bool Replaceable { get; init; }
        public string SerialNumber { get; init; }
        public string Sku { get; init; }
        public uint SmBiosMemoryType { get; init; }
        public uint Speed { get; init; }
        public string Status { get; init; }
        public string Tag { get; init; }
        public ushort TotalWidth { get; init; }
        public ushort TypeDetail { get; init; }
        public string Version { get; init; }

        /// <summary>
        /// Returns false when obj is null or not a Win32PhysicalMemory, because the type pattern
        /// fails; otherwise the &amp;&amp; chain stops at the first property that differs. Strings
        /// use ordinal comparison, which is case-sensitive and culture-independent, so "DIMM" and
        /// "dimm" differ. Two null strings are equal, but null and an empty string are not.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is Win32PhysicalMemory item &&
                this.Attributes == item.Attributes &&
                string.Equals(this.BankLabel, item.BankLabel, StringComparison.Ordinal) &&
                this.Capacity == item.Capacity &&
                string.Equals(this.Caption, item.Caption, StringComparison.Ordinal) &&
                this.ConfiguredClockSpeed == item.ConfiguredClockSpeed &&
                this.ConfiguredVoltage == item.ConfiguredVoltage &&
                string.Equals(this.CreationClassName, item.CreationClassName, StringComparison.Ordinal) &&
                this.DataWidth == item.DataWidth &&
                string.Equals(this.Description, item.Description, StringComparison.Ordinal) &&
                string.Equals(this.DeviceLocator, item.DeviceLocator, StringComparison.Ordinal) &&
                this.FormFactor == item.FormFactor &&
                this.HotSwappable == item.HotSwappable && 
                string.Equals(this.InstallDate, item.InstallDate, StringComparison.Ordinal) && 
                this.InterleaveDataDepth == item.InterleaveDataDepth && 
                this.InterleavePosition == item.InterleavePosition && 
                string.Equals(this.Manufacturer, item.Manufacturer, StringComparison.Ordinal) && 
                this.MaxVoltage == item.MaxVoltage && 
                this.MemoryType == item.MemoryType && 
                this.MinVoltage == item.MinVoltage && 
                string.Equals(this.Model, item.Model, StringComparison.Ordinal) && 
                string.Equals(this.Name, item.Name, StringComparison.Ordinal) && 
                string.Equals(this.OtherIdentifyingInfo, item.OtherIdentifyingInfo, StringComparison.Ordinal) && 
                string.Equals(this.PartNumber, item.PartNumber, StringComparison.Ordinal) &&
                this.PositionInRow == item.PositionInRow && 
                this.PoweredOn == item.PoweredOn &&
                this.Removable == item.Removable && 
                this.Replaceable == item.Replaceable &&
                string.Equals(this.SerialNumber, item.SerialNumber, StringComparison.Ordinal) && 
                string.Equals(this.Sku, item.Sku, StringComparison.Ordinal) && 
                this.SmBiosMemoryType == item.SmBiosMemoryType && 
                this.Speed == item.Speed && 
                string.Equals(this.Status, item.Status, StringComparison.Ordinal) && 
                string.Equals(this.Tag, item.Tag, StringComparison.Ordinal) && 
                this.TotalWidth == item.TotalWidth && 
                this.TypeDetail == item.TypeDetail && 
                string.Equals(this.Version, item.Version, StringComparison.Ordinal);
        }

        /// <summary>
        /// Feeds each property into System.HashCode in the same order that Equals checks them.
        /// HashCode.Add hashes a null string as zero, so instances with unset strings still hash
        /// without throwing, and the default string hash is ordinal, matching the comparison in
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            HashCode hash = new HashCode();
            hash.Add(this.Attributes);
            hash.Add(this.BankLabel);
            hash.Add(this.Capacity);
            hash.Add(this.Caption);
            hash.Add(this.ConfiguredClockSpeed);
            hash.Add(this.ConfiguredVoltage);
            hash.Add(this.CreationClassName);
            hash.Add(this.DataWidth);
            hash.Add(this.Description);
            hash.Add(this.DeviceLocator);
            hash.Add(this.FormFactor);
            hash.Add(this.HotSwappable);
            hash.Add(this.InstallDate);
            hash.Add(this.InterleaveDataDepth);
            hash.Add(this.InterleavePosition);
            hash.Add(this.Manufacturer);
            hash.Add(this.MaxVoltage);
            hash.Add(this.MemoryType);
            hash.Add(this.MinVoltage);
            hash.Add(this.Model);
            hash.Add(this.Name);
            hash.Add(this.OtherIdentifyingInfo);
            hash.Add(this.PartNumber);
            hash.Add(this.PositionInRow);
            hash.Add(this.PoweredOn);
            hash.Add(this.Removable);
            hash.Add(this.Replaceable);
            hash.Add(this.SerialNumber);
            hash.Add(this.Sku);
            hash.Add(this.SmBiosMemoryType);
            hash.Add(this.Speed);
            hash.Add(this.Status);
            hash.Add(this.Tag);
            hash.Add(this.TotalWidth);
            hash.Add(this.TypeDetail);
            hash.Add(this.Version);
            // HashCode uses a per-process random seed, so this value must not be stored or
            // compared across runs; it only serves in-memory hashing.
            return hash.ToHashCode();
        }

        /// <summary>
        /// Shared instance with every property at its default. Because the properties are
        /// init-only, it cannot be altered after creation, and any other instance built with no
        /// initializer values compares equal to it.
        /// </summary>
        public static readonly Win32PhysicalMemory Empty = new();
    }
}
