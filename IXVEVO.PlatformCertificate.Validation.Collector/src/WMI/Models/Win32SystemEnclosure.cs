/*
 * Holds one immutable snapshot of values and gives it value semantics through paired Equals and
 * GetHashCode overrides. Besides strings, integers and booleans, it carries four arrays and four
 * floats. In Equals, the arrays go through EnumerableUtility.SequenceEqual and the floats through
 * FloatUtility.FloatEquals. GetHashCode adds each array element one by one and adds the raw float
 * values. Both methods visit the properties in declaration order, and any new property must be
 * added to both. Empty is a shared all-default instance.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    using System;
    using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

    /// <summary>
    /// The implicit constructor leaves the four arrays and every string null, the floats at 0 and
    /// the booleans false.
    /// </summary>
    public class Win32SystemEnclosure
    {
        public bool AudibleAlarm { get; init; }
        public string BreachDescription { get; init; }
        public string CableManagementStrategy { get; init; }
        public string Caption { get; init; }
        public ushort[] ChassisTypes { get; init; }
        public string CreationClassName { get; init; }
        /// <summary>
        /// The only signed integer among the properties, so negative values are kept and compared
        /// as such.
        /// </summary>
        public short CurrentRequiredOrProduced { get; init; }
        /// <summary>
        /// Depth, Height, Weight and Width are float. Equals does not compare them with == but
        /// passes each pair to FloatUtility.FloatEquals.
        /// </summary>
        public float Depth { get; init; }
        public string Description { get; init; }
        public ushort HeatGeneration { get; init; }
        public float Height { get; init; }
        public bool HotSwappable { get; init; }
        public string InstallDate { get; init; }
        public bool LockPresent { get; init; }
        public string Manufacturer { get; init; }
        public string Model { get; init; }
        public string Name { get; init; }
        public ushort NumberOfPowerCords { get; init; }
        public string OtherIdentifyingInfo { get; init; }
        public string PartNumber { get; init; }
        public bool PoweredOn { get; init; }
        public bool Removable { get; init; }
        public bool Replaceable { get; init; }
        public ushort SecurityBreach { get; init; }
        public ushort SecurityStatus { get; init; }
        public string SerialNumber { get; init; }
        public string[] ServiceDescriptions { get; init; }
        public ushort[] ServicePhilosophy { get; init; }
        public string Sku { get; init; }
        public string SmBiosAssetTag { get; init; }
        public string Status { get; init; }
        public string Tag { get; init; }
        public string[] TypeDescriptions { get; init; }
        public string Version { get; init; }
        public bool VisibleAlarm { get; init; }
        public float Weight { get; init; }
        public float Width { get; init; }

        /// <summary>
        /// Null or another type yields false, and the chain stops at the first differing property.
        /// Strings compare ordinally, so null equals null but differs from an empty string.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is Win32SystemEnclosure item &&
                this.AudibleAlarm == item.AudibleAlarm &&
                string.Equals(this.BreachDescription, item.BreachDescription, StringComparison.Ordinal) &&
                string.Equals(this.CableManagementStrategy, item.CableManagementStrategy, StringComparison.Ordinal) &&
                string.Equals(this.Caption, item.Caption, StringComparison.Ordinal) &&
                EnumerableUtility.SequenceEqual(this.ChassisTypes, item.ChassisTypes) &&
                string.Equals(this.CreationClassName, item.CreationClassName, StringComparison.Ordinal) &&
                this.CurrentRequiredOrProduced == item.CurrentRequiredOrProduced &&
                FloatUtility.FloatEquals(this.Depth, item.Depth) &&
                string.Equals(this.Description, item.Description, StringComparison.Ordinal) &&
                this.HeatGeneration == item.HeatGeneration &&
                FloatUtility.FloatEquals(this.Height, item.Height) &&
                this.HotSwappable == item.HotSwappable &&
                string.Equals(this.InstallDate, item.InstallDate, StringComparison.Ordinal) &&
                this.LockPresent == item.LockPresent &&
                string.Equals(this.Manufacturer, item.Manufacturer, StringComparison.Ordinal) &&
                string.Equals(this.Model, item.Model, StringComparison.Ordinal) &&
                string.Equals(this.Name, item.Name, StringComparison.Ordinal) &&
                this.NumberOfPowerCords == item.NumberOfPowerCords &&
                string.Equals(this.OtherIdentifyingInfo, item.OtherIdentifyingInfo, StringComparison.Ordinal) &&
                string.Equals(this.PartNumber, item.PartNumber, StringComparison.Ordinal) &&
                this.PoweredOn == item.PoweredOn &&
                this.Removable == item.Removable &&
                this.Replaceable == item.Replaceable &&
                this.SecurityBreach == item.SecurityBreach &&
                this.SecurityStatus == item.SecurityStatus &&
                string.Equals(this.SerialNumber, item.SerialNumber, StringComparison.Ordinal) &&
                EnumerableUtility.SequenceEqual(this.ServiceDescriptions, item.ServiceDescriptions) &&
                EnumerableUtility.SequenceEqual(this.ServicePhilosophy, item.ServicePhilosophy) &&
                string.Equals(this.Sku, item.Sku, StringComparison.Ordinal) &&
                string.Equals(this.SmBiosAssetTag, item.SmBiosAssetTag, StringComparison.Ordinal) &&
                string.Equals(this.Status, item.Status, StringComparison.Ordinal) &&
                string.Equals(this.Tag, item.Tag, StringComparison.Ordinal) &&
                EnumerableUtility.SequenceEqual(this.TypeDescriptions, item.TypeDescriptions) &&
                string.Equals(this.Version, item.Version, StringComparison.Ordinal) &&
                this.VisibleAlarm == item.VisibleAlarm &&
                FloatUtility.FloatEquals(this.Weight, item.Weight) &&
                FloatUtility.FloatEquals(this.Width, item.Width);
        }

        /// <summary>
        /// Arrays contribute their elements instead of their references, so two separately built
        /// arrays with identical contents feed the same values into the hash.
        /// </summary>
        public override int GetHashCode()
        {
            HashCode hash = new HashCode();
            hash.Add(this.AudibleAlarm);
            hash.Add(this.BreachDescription);
            hash.Add(this.CableManagementStrategy);
            hash.Add(this.Caption);
            // Skipping a null array means null and an empty array both add nothing and hash the
            // same. Element order counts, so ChassisTypes [3, 9] and [9, 3] usually hash
            // differently.
            if (this.ChassisTypes != null)
            {
                foreach (ushort chassisType in this.ChassisTypes)
                {
                    hash.Add(chassisType);
                }
            }
            hash.Add(this.CreationClassName);
            hash.Add(this.CurrentRequiredOrProduced);
            hash.Add(this.Depth);
            hash.Add(this.Description);
            hash.Add(this.HeatGeneration);
            hash.Add(this.Height);
            hash.Add(this.HotSwappable);
            hash.Add(this.InstallDate);
            hash.Add(this.LockPresent);
            hash.Add(this.Manufacturer);
            hash.Add(this.Model);
            hash.Add(this.Name);
            hash.Add(this.NumberOfPowerCords);
            hash.Add(this.OtherIdentifyingInfo);
            hash.Add(this.PartNumber);
            hash.Add(this.PoweredOn);
            hash.Add(this.Removable);
            hash.Add(this.Replaceable);
            hash.Add(this.SecurityBreach);
            hash.Add(this.SecurityStatus);
            hash.Add(this.SerialNumber);
            // ServiceDescriptions and ServicePhilosophy are hashed back to back with no length
            // marker between them, so only the element values and their order enter the hash. A
            // null string element is hashed as zero by HashCode.Add.
            if (this.ServiceDescriptions != null)
            {
                foreach (string serviceDescription in this.ServiceDescriptions)
                {
                    hash.Add(serviceDescription);
                }
            }
            if (this.ServicePhilosophy != null)
            {
                foreach (ushort servicePhilosophy in this.ServicePhilosophy)
                {
                    hash.Add(servicePhilosophy);
                }
            }
            hash.Add(this.Sku);
            hash.Add(this.SmBiosAssetTag);
            hash.Add(this.Status);
            hash.Add(this.Tag);
            if (this.TypeDescriptions != null)
            {
                foreach (string typeDescription in this.TypeDescriptions)
                {
                    hash.Add(typeDescription);
                }
            }
            hash.Add(this.Version);
            hash.Add(this.VisibleAlarm);
            // Weight and Width enter the hash as raw float values through float's own hash, as
            // Depth and Height did above.
            hash.Add(this.Weight);
            hash.Add(this.Width);
            return hash.ToHashCode();
        }

        /// <summary>
        /// Shared all-default instance. Its arrays are null, so callers reading ChassisTypes or the
        /// other arrays from Empty must allow for null.
        /// </summary>
        public static readonly Win32SystemEnclosure Empty = new();
    }
}
