using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The tcgPlatformSpecification attribute:
    /// SEQUENCE { version SEQUENCE { major INTEGER, minor INTEGER, revision INTEGER }, platformClass OCTET STRING (SIZE(4)) }.
    /// </summary>
    public class TcgPlatformSpecificationAttribute : Asn1Encodable
    {
        public int MajorVersion { get; init; }

        public int MinorVersion { get; init; }

        public int Revision { get; init; }

        /// <summary>
        /// The platform class as eight hex digits, for example "00000001".
        /// </summary>
        public string PlatformClass { get; init; }

        /// <summary>
        /// Reads the first value of the attribute.
        /// </summary>
        public TcgPlatformSpecificationAttribute(X509Attribute attribute)
        {
            Asn1Sequence specification = Asn1Sequence.GetInstance(attribute.GetValues()[0]);
            Asn1Sequence version = Asn1Sequence.GetInstance(specification[0]);
            MajorVersion = DerInteger.GetInstance(version[0]).IntValueExact;
            MinorVersion = DerInteger.GetInstance(version[1]).IntValueExact;
            Revision = DerInteger.GetInstance(version[2]).IntValueExact;
            PlatformClass = Hex.ToHexString(Asn1OctetString.GetInstance(specification[1]).GetOctets()).ToUpperInvariant();
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            var specification = new DerSequence(
                new DerSequence(new DerInteger(MajorVersion), new DerInteger(MinorVersion), new DerInteger(Revision)),
                new DerOctetString(Hex.Decode(PlatformClass)));
            return new AttributeX509(TcgObjectIdentifiers.TcgAtTcgPlatformSpecification, new DerSet(specification)).ToAsn1Object();
        }
    }
}
