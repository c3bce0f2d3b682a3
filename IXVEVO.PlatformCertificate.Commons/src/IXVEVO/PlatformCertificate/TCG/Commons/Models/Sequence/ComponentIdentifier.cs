using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// ComponentIdentifierV2 of the TCG Platform Certificate Profile:
    /// SEQUENCE { componentClass ComponentClass, componentManufacturer UTF8String, componentModel UTF8String,
    /// componentSerial [0] IMPLICIT UTF8String OPTIONAL, componentRevision [1] IMPLICIT UTF8String OPTIONAL,
    /// componentManufacturerId [2] IMPLICIT PrivateEnterpriseNumber OPTIONAL, fieldReplaceable [3] IMPLICIT BOOLEAN OPTIONAL,
    /// componentAddresses [4] IMPLICIT SEQUENCE OF ComponentAddress OPTIONAL,
    /// componentPlatformCert [5] IMPLICIT CertificateIdentifier OPTIONAL, componentPlatformCertUri [6] IMPLICIT URIReference OPTIONAL }.
    /// </summary>
    public class ComponentIdentifier : Asn1Encodable
    {
        public ComponentClass ComponentClass { get; init; }

        public string ComponentManufacturer { get; init; }

        public string ComponentModel { get; init; }

        public string ComponentSerial { get; init; }

        public string ComponentRevision { get; init; }

        /// <summary>
        /// The manufacturer's private enterprise number as a dotted OID, or null.
        /// </summary>
        public string ComponentManufacturerId { get; init; }

        public bool? FieldReplaceable { get; init; }

        public ICollection<ComponentAddress> ComponentAddresses { get; init; }

        public CertificateIdentifier ComponentPlatformCert { get; init; }

        public UriReference ComponentPlatformCertUri { get; init; }

        public ComponentIdentifier(
            ComponentClass componentClass,
            string componentClassManufacturer,
            string componentClassModel,
            string serial = null,
            string revision = null,
            bool? fieldReplaceable = null,
            ICollection<ComponentAddress> componentAddress = null)
        {
            ComponentClass = componentClass;
            ComponentManufacturer = componentClassManufacturer;
            ComponentModel = componentClassModel;
            ComponentSerial = serial;
            ComponentRevision = revision;
            FieldReplaceable = fieldReplaceable;
            ComponentAddresses = componentAddress;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            var vector = new Asn1EncodableVector(ComponentClass, new DerUtf8String(ComponentManufacturer), new DerUtf8String(ComponentModel));

            // The strings are SIZE(1..STRMAX), so empty ones are left out like absent ones.
            if (!string.IsNullOrEmpty(ComponentSerial))
                vector.Add(new DerTaggedObject(false, 0, new DerUtf8String(ComponentSerial)));
            if (!string.IsNullOrEmpty(ComponentRevision))
                vector.Add(new DerTaggedObject(false, 1, new DerUtf8String(ComponentRevision)));
            if (!string.IsNullOrEmpty(ComponentManufacturerId))
                vector.Add(new DerTaggedObject(false, 2, new DerObjectIdentifier(ComponentManufacturerId)));
            if (FieldReplaceable.HasValue)
                vector.Add(new DerTaggedObject(false, 3, DerBoolean.GetInstance(FieldReplaceable.Value)));
            if (ComponentAddresses is { Count: > 0 })
                vector.Add(new DerTaggedObject(false, 4, new DerSequence(ComponentAddresses.ToArray<Asn1Encodable>())));
            vector.AddOptionalTagged(false, 5, ComponentPlatformCert);
            vector.AddOptionalTagged(false, 6, ComponentPlatformCertUri);

            return new DerSequence(vector);
        }
    }
}
