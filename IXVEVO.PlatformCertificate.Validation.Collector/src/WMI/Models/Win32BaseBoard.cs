using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models
{
    /// <summary>
    /// Object representing <c>Win32_BaseBoard</c> WMI class instance.
    /// </summary>
    public class Win32BaseBoard
    {
        /// <summary>
        /// Short description of the object.
        /// </summary>
        public string Caption { get; init; }

        /// <summary>
        /// The ConfigOptions property contains an array of integer values representing
        /// potential configuration option settings for this component.
        /// </summary>
        public string[] ConfigOptions { get; init; }

        /// <summary>
        /// Name of the first concrete class that appears in the inheritance chain
        /// used in the creation of an instance. When used with the other key properties
        /// of the class, the property allows all instances of this class and its
        /// subclasses to be uniquely identified.
        /// </summary>
        public string CreationClassName { get; init; }

        /// <summary>
        /// The Depth property maintains the depth of the physical board.
        /// </summary>
        public float Depth { get; init; }

        /// <summary>
        /// Free-form string providing a description for this object.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// The Height property maintains the height of the physical board.
        /// </summary>
        public float Height { get; init; }

        /// <summary>
        /// If TRUE, indicates that the board is a motherboard.
        /// </summary>
        public bool HostingBoard { get; init; }

        /// <summary>
        /// If TRUE, the board can be physically inserted or removed while the physical
        /// system is running in normal mode. The operating system may have to be notified
        /// that a component has been removed or inserted.
        /// </summary>
        public bool HotSwappable { get; init; }

        /// <summary>
        /// The InstallDate property indicates when the object is installed. LMI does
        /// not require that this property have a value in order to identify a unique
        /// instance.
        /// </summary>
        public string InstallDate { get; init; }

        /// <summary>
        /// The name of the organization responsible for producing the object.
        /// This property can be localized.
        /// </summary>
        public string Manufacturer { get; init; }

        /// <summary>
        /// The Model property specifies the name given by the manufacturer.
        /// </summary>
        public string Model { get; init; }

        /// <summary>
        /// The name by which a component is known. In most cases, this property
        /// is set to the same value as the Caption property.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// Specifies additional identifying information when a board Model field is
        /// blank or ambiguous.
        /// </summary>
        public string OtherIdentifyingInfo { get; init; }

        /// <summary>
        /// The manufacturer-allocated number used to identify the physical element.
        /// </summary>
        public string PartNumber { get; init; }

        /// <summary>
        /// If TRUE, the board is powered on. If FALSE, the board is not powered on.
        /// </summary>
        public bool PoweredOn { get; init; }

        /// <summary>
        /// Indicates the name used by the manufacturer to refer to the physical board.
        /// </summary>
        public string Product { get; init; }

        /// <summary>
        /// When TRUE, indicates that the board is capable of being removed from the
        /// chassis while the chassis is operational with no degradation of service.
        /// </summary>
        public bool Removable { get; init; }

        /// <summary>
        /// When TRUE, indicates that the board can be physically swapped with an equivalent
        /// board without impacting chassis operation.
        /// </summary>
        public bool Replaceable { get; init; }

        /// <summary>
        /// Specifies the requirements needed for the board to function.
        /// </summary>
        public string RequirementsDescription { get; init; }

        /// <summary>
        /// When TRUE, indicates that the board requires another board to be present
        /// in order to function properly.
        /// </summary>
        public bool RequiresDaughterBoard { get; init; }

        /// <summary>
        /// Manufacturer allocated number to identify the physical element.
        /// </summary>
        public string SerialNumber { get; init; }

        /// <summary>
        /// Shows the stockkeeping units or a sellable units identifier.
        /// </summary>
        public string Sku { get; init; }
        
        /// <summary>
        /// Provides a description of the physical positions of board slots.
        /// </summary>
        public string SlotLayout { get; init; }

        /// <summary>
        /// If TRUE, indicates that the board is a specialized board without which
        /// the subject system does not function.
        /// </summary>
        public bool SpecialRequirements { get; init; }

        /// <summary>
        /// The Status property indicates the current status of the object.
        /// </summary>
        public string Status { get; init; }

        /// <summary>
        /// Additional identifying information that manufacturers can provide.
        /// </summary>
        public string Tag { get; init; }

        /// <summary>
        /// Version of the physical element.
        /// </summary>
        public string Version { get; init; }

        /// <summary>
        /// The Weight property maintains the weight of the physical board.
        /// </summary>
        public float Weight { get; init; }

        /// <summary>
        /// The Width property maintains the width of the physical board.
        /// </summary>
        public float Width { get; init; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Dimensions are compared through FloatUtility with a fixed tolerance of 0.0000001f
            // rather than with ==. All strings are compared ordinally, and ConfigOptions is
            // compared element by element.
            return obj is Win32BaseBoard other
                && string.Equals(Caption, other.Caption, StringComparison.Ordinal)
                && EnumerableUtility.SequenceEqual(ConfigOptions, other.ConfigOptions)
                && string.Equals(CreationClassName, other.CreationClassName, StringComparison.Ordinal)
                && FloatUtility.FloatEquals(Depth, other.Depth, 0.0000001f)
                && string.Equals(Description, other.Description, StringComparison.Ordinal)
                && FloatUtility.FloatEquals(Height, other.Height, 0.0000001f)
                && HostingBoard == other.HostingBoard
                && HotSwappable == other.HotSwappable
                && string.Equals(InstallDate, other.InstallDate, StringComparison.Ordinal)
                && string.Equals(Manufacturer, other.Manufacturer, StringComparison.Ordinal)
                && string.Equals(Model, other.Model, StringComparison.Ordinal)
                && string.Equals(Name, other.Name, StringComparison.Ordinal)
                && string.Equals(OtherIdentifyingInfo, other.OtherIdentifyingInfo, StringComparison.Ordinal)
                && string.Equals(PartNumber, other.PartNumber, StringComparison.Ordinal)
                && PoweredOn == other.PoweredOn
                && string.Equals(Product, other.Product, StringComparison.Ordinal)
                && Removable == other.Removable
                && Replaceable == other.Replaceable
                && string.Equals(RequirementsDescription, other.RequirementsDescription, StringComparison.Ordinal)
                && RequiresDaughterBoard == other.RequiresDaughterBoard
                && string.Equals(SerialNumber, other.SerialNumber, StringComparison.Ordinal)
                && string.Equals(Sku, other.Sku, StringComparison.Ordinal)
                && string.Equals(SlotLayout, other.SlotLayout, StringComparison.Ordinal)
                && SpecialRequirements == other.SpecialRequirements
                && string.Equals(Status, other.Status, StringComparison.Ordinal)
                && string.Equals(Tag, other.Tag, StringComparison.Ordinal)
                && string.Equals(Version, other.Version, StringComparison.Ordinal)
                && FloatUtility.FloatEquals(Weight, other.Weight, 0.0000001f)
                && FloatUtility.FloatEquals(Width, other.Width, 0.0000001f);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The builder is used because there are more than eight fields. The list must stay in
            // step with Equals when a property is added or removed.
            var hashCode = new HashCode();
            hashCode.Add(Caption);
            EnumerableUtility.AddSequence(ref hashCode, ConfigOptions);
            hashCode.Add(CreationClassName);
            hashCode.Add(Depth);
            hashCode.Add(Description);
            hashCode.Add(Height);
            hashCode.Add(HostingBoard);
            hashCode.Add(HotSwappable);
            hashCode.Add(InstallDate);
            hashCode.Add(Manufacturer);
            hashCode.Add(Model);
            hashCode.Add(Name);
            hashCode.Add(OtherIdentifyingInfo);
            hashCode.Add(PartNumber);
            hashCode.Add(PoweredOn);
            hashCode.Add(Product);
            hashCode.Add(Removable);
            hashCode.Add(Replaceable);
            hashCode.Add(RequirementsDescription);
            hashCode.Add(RequiresDaughterBoard);
            hashCode.Add(SerialNumber);
            hashCode.Add(Sku);
            hashCode.Add(SlotLayout);
            hashCode.Add(SpecialRequirements);
            hashCode.Add(Status);
            hashCode.Add(Tag);
            hashCode.Add(Version);
            hashCode.Add(Weight);
            hashCode.Add(Width);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Represents an empty <see cref="Win32BaseBoard"/> instance.
        /// </summary>
        public static readonly Win32BaseBoard Empty = new();
    }
}
