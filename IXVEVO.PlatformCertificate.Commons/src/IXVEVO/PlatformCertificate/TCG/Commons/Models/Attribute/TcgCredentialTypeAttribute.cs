using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The tcgCredentialType attribute: SEQUENCE { certificateType OBJECT IDENTIFIER }, which tells a
    /// base platform certificate (2.23.133.8.2) from a delta one (2.23.133.8.5).
    /// </summary>
    public class TcgCredentialTypeAttribute : Asn1Encodable
    {
        /// <summary>
        /// The credential type.
        /// </summary>
        public DerObjectIdentifier CertificateType { get; init; }

        /// <summary>
        /// Reads the first value of the attribute.
        /// </summary>
        public TcgCredentialTypeAttribute(X509Attribute attribute)
        {
            CertificateType = DerObjectIdentifier.GetInstance(Asn1Sequence.GetInstance(attribute.GetValues()[0])[0]);
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return new AttributeX509(TcgObjectIdentifiers.TcgAtTcgCredentialType, new DerSet(new DerSequence(CertificateType))).ToAsn1Object();
        }
    }
}
