using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// SEQUENCE { attributeCertIdentifier [0] IMPLICIT AttributeCertificateIdentifier OPTIONAL,
    /// genericCertIdentifier [1] IMPLICIT IssuerSerial OPTIONAL }.
    /// </summary>
    public class CertificateIdentifier : Asn1Encodable
    {
        /// <summary>
        /// SEQUENCE { hashAlgorithm AlgorithmIdentifier, hashOverSignatureValue OCTET STRING }, or null.
        /// </summary>
        public Asn1Sequence AttributeCertIdentifier { get; init; }

        public IssuerSerial GenericCertIdentifier { get; init; }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            var vector = new Asn1EncodableVector();
            vector.AddOptionalTagged(false, 0, AttributeCertIdentifier);
            vector.AddOptionalTagged(false, 1, GenericCertIdentifier);
            return new DerSequence(vector);
        }
    }
}
