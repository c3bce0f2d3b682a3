/*
 * Collects the platform-level attributes of a platform certificate and encodes them as one DER
 * SEQUENCE with BouncyCastle. The attributes are manufacturer, model, version, serial, component
 * identifiers and extra properties. ToAsn1Object appends each part that is present in a fixed
 * order and skips any that are null. The properties go into their own nested SEQUENCE.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;

public class PlatformCertificateSystemData : Asn1Encodable
{
    public PlatformCertificateSystemData(
        PlatformManufacturerStrAttribute? platformManufacturer = null,
        PlatformModelAttribute? platformModel = null,
        PlatformVersionAttribute? platformVersion = null,
        PlatformSerialAttribute? platformSerial = null,
        AllComponentIdentifiers? allComponentIdentifiers = null,
        ICollection<Properties>? platformProperties = null)
    {
        PlatformManufacturer = platformManufacturer;
        PlatformModel = platformModel;
        PlatformVersion = platformVersion;
        PlatformSerial = platformSerial;
        AllComponentIdentifiers = allComponentIdentifiers;

        PlatformProperties = platformProperties;
    }

    public PlatformManufacturerStrAttribute? PlatformManufacturer { get; init; }

    public PlatformModelAttribute? PlatformModel { get; init; }

    public PlatformVersionAttribute? PlatformVersion { get; init; }

    public PlatformSerialAttribute? PlatformSerial { get; init; }

    public AllComponentIdentifiers? AllComponentIdentifiers { get; init; }

    public ICollection<Properties>? PlatformProperties { get; init; }

    public override Asn1Object ToAsn1Object()
    {
        var seq = new Asn1EncodableVector();

        // This order fixes the encoded layout, and reordering these lines changes the DER bytes. A
        // null part is omitted, not encoded, so an instance with only a model set yields a
        // SEQUENCE of one element.
        if (PlatformManufacturer != null) seq.Add(PlatformManufacturer.ToAsn1Object());
        if (PlatformModel != null) seq.Add(PlatformModel.ToAsn1Object());
        if (PlatformVersion != null) seq.Add(PlatformVersion.ToAsn1Object());
        if (PlatformSerial != null) seq.Add(PlatformSerial.ToAsn1Object());
        if (AllComponentIdentifiers != null) seq.Add(AllComponentIdentifiers.ToAsn1Object());

        // A null or empty collection adds nothing, so no empty inner SEQUENCE is written. Two
        // properties give one inner SEQUENCE holding two elements.
        if (PlatformProperties is { Count: > 0 })
            seq.Add(PlatformPropertiesToDerSequence(PlatformProperties));

        return new DerSequence(seq);
    }

    private static DerSequence PlatformPropertiesToDerSequence(ICollection<Properties> platformProperties)
    {
        var seq = new Asn1EncodableVector();

        // Elements keep the collection's enumeration order.
        foreach (var platformProperty in platformProperties)
            seq.Add(platformProperty.ToAsn1Object());

        return new DerSequence(seq);
    }
}
