using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// SEQUENCE { uniformResourceIdentifier IA5String, hashAlgorithm AlgorithmIdentifier OPTIONAL, hashValue BIT STRING OPTIONAL }.
    /// </summary>
    public class UriReference : Asn1Encodable
    {
        public string UniformResourceIdentifier { get; init; }

        public AlgorithmIdentifier HashAlgorithm { get; init; }

        public byte[] HashValue { get; init; }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            var vector = new Asn1EncodableVector(new DerIA5String(UniformResourceIdentifier));
            vector.AddOptional(HashAlgorithm);
            if (HashValue != null)
                vector.Add(new DerBitString(HashValue));
            return new DerSequence(vector);
        }
    }
}
