/*
 * Builds a view of collected platform data that can be compared for equality. The constructor
 * copies the manufacturer, model, version, serial and properties references. It flattens the
 * component identifiers through PlatformCertificateAllComponentsView into that class's fixed
 * order, or into an empty collection when none were collected. Equality and hashing cover all six
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;

public class PlatformCertificateSystemDataView
{
    public PlatformCertificateSystemDataView(PlatformCertificateSystemData platformCertificateSystemData)
    {
        PlatformManufacturer = platformCertificateSystemData.PlatformManufacturer;
        PlatformModel = platformCertificateSystemData.PlatformModel;
        PlatformVersion = platformCertificateSystemData.PlatformVersion;
        PlatformSerial = platformCertificateSystemData.PlatformSerial;
        // A null identifier set yields an empty collection rather than null, so Components is
        // non-null after construction and the sequence comparison below sees zero items.
        Components = platformCertificateSystemData.AllComponentIdentifiers is null
            ? new Collection<PlatformCertificateComponentView>()
            : new PlatformCertificateAllComponentsView(platformCertificateSystemData.AllComponentIdentifiers).ToCollection();
        // The properties collection is shared with the source object, not copied, so later changes
        // to it show through this view.
        PlatformProperties = platformCertificateSystemData.PlatformProperties;
    }

    public PlatformManufacturerStrAttribute PlatformManufacturer { get; init; }
    public PlatformModelAttribute PlatformModel { get; init; }
    public PlatformVersionAttribute PlatformVersion { get; init; }
    public PlatformSerialAttribute PlatformSerial { get; init; }
    public IEnumerable<PlatformCertificateComponentView> Components { get; init; }
    public ICollection<Properties> PlatformProperties { get; init; }

    /// <summary>
    /// Single attributes are compared through NonEnumerableUtility and the two collections through
    /// EnumerableUtility. Two views built from identical data produce their components in the same
    /// order.
    /// </summary>
    public override bool Equals(object obj)
        => obj is PlatformCertificateSystemDataView other &&
           NonEnumerableUtility.IsEqual(PlatformManufacturer, other.PlatformManufacturer) &&
           NonEnumerableUtility.IsEqual(PlatformModel, other.PlatformModel) &&
           NonEnumerableUtility.IsEqual(PlatformVersion, other.PlatformVersion) &&
           NonEnumerableUtility.IsEqual(PlatformSerial, other.PlatformSerial) &&
           EnumerableUtility.SequenceEqual(Components, other.Components) &&
           EnumerableUtility.SequenceEqual(PlatformProperties, other.PlatformProperties);

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(PlatformManufacturer);
        hashCode.Add(PlatformModel);
        hashCode.Add(PlatformVersion);
        hashCode.Add(PlatformSerial);
        EnumerableUtility.AddSequence(ref hashCode, Components);
        EnumerableUtility.AddSequence(ref hashCode, PlatformProperties);
        return hashCode.ToHashCode();
    }
}
