using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The tbbSecurityAssertions attribute:
    /// SEQUENCE { version INTEGER DEFAULT v1(0), ccInfo [0] IMPLICIT CommonCriteriaMeasures OPTIONAL,
    /// fipsLevel [1] IMPLICIT FIPSLevel OPTIONAL, rtmType [2] IMPLICIT MeasurementRootType OPTIONAL,
    /// iso9000Certified BOOLEAN DEFAULT FALSE, iso9000Uri IA5String OPTIONAL }.
    /// </summary>
    public class TbbSecurityAssertionsAttribute : Asn1Encodable
    {
        public int Version { get; init; }

        /// <summary>
        /// The Common Criteria measures as encoded, or null.
        /// </summary>
        public Asn1Sequence CcInfo { get; init; }

        /// <summary>
        /// The FIPS level as encoded, or null.
        /// </summary>
        public Asn1Sequence FipsLevel { get; init; }

        /// <summary>
        /// The measurement root type: static(0), dynamic(1), nonHost(2), hybrid(3), physical(4), virtual(5); or null.
        /// </summary>
        public int? RtmType { get; init; }

        public bool Iso9000Certified { get; init; }

        public string Iso9000Uri { get; init; }

        /// <summary>
        /// Reads the first value of the attribute.
        /// </summary>
        public TbbSecurityAssertionsAttribute(X509Attribute attribute)
        {
            foreach (Asn1Encodable element in Asn1Sequence.GetInstance(attribute.GetValues()[0]))
            {
                switch (element)
                {
                    case DerInteger version:
                        Version = version.IntValueExact;
                        break;
                    case Asn1TaggedObject { TagNo: 0 } ccInfo:
                        CcInfo = Asn1Sequence.GetInstance(ccInfo, false);
                        break;
                    case Asn1TaggedObject { TagNo: 1 } fipsLevel:
                        FipsLevel = Asn1Sequence.GetInstance(fipsLevel, false);
                        break;
                    case Asn1TaggedObject { TagNo: 2 } rtmType:
                        RtmType = DerEnumerated.GetInstance(rtmType, false).IntValueExact;
                        break;
                    case DerBoolean iso9000Certified:
                        Iso9000Certified = iso9000Certified.IsTrue;
                        break;
                    case DerIA5String iso9000Uri:
                        Iso9000Uri = iso9000Uri.GetString();
                        break;
                }
            }
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // DEFAULT values are left out, as DER requires.
            var vector = new Asn1EncodableVector();
            if (Version != 0)
                vector.Add(new DerInteger(Version));
            if (CcInfo != null)
                vector.Add(new DerTaggedObject(false, 0, CcInfo));
            if (FipsLevel != null)
                vector.Add(new DerTaggedObject(false, 1, FipsLevel));
            if (RtmType.HasValue)
                vector.Add(new DerTaggedObject(false, 2, new DerEnumerated(RtmType.Value)));
            if (Iso9000Certified)
                vector.Add(DerBoolean.True);
            if (Iso9000Uri != null)
                vector.Add(new DerIA5String(Iso9000Uri));
            return new AttributeX509(TcgObjectIdentifiers.TcgAtTbbSecurityAssertions, new DerSet(new DerSequence(vector))).ToAsn1Object();
        }
    }
}
