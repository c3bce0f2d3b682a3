/*
 * Encodes a URI reference as a DER SEQUENCE: the URI as IA5String, then the hash algorithm and the
 * hash value if they are present.
 */
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG
{
    /// <remarks> 
    ///     UniformResourceIdentifier     IA5String, 
    ///     hashAlgorithm                 AlgorithmIdentifier OPTIONAL,
    ///     hashValue                     BIT STRING OPTIONAL 
    /// }</remarks> 
    internal class UriReference : Asn1Encodable
    {
        [ExcludeFromCodeCoverage]
        public UriReference(
            string uniformResourceIdentifier, AlgorithmIdentifier hashAlgorithm, byte[] hashValue)
        {
            UniformResourceIdentifier = uniformResourceIdentifier;
            HashAlgorithm = hashAlgorithm;
            HashValue = hashValue;
        }

        [ExcludeFromCodeCoverage]
        private string UniformResourceIdentifier { get; }    // DERIA5String
        [ExcludeFromCodeCoverage]
        private AlgorithmIdentifier HashAlgorithm { get; }   // AlgorithmIdentifier OPTIONAL
        [ExcludeFromCodeCoverage]
        private byte[] HashValue { get; }                    // DERBitString OPTIONAL

        [ExcludeFromCodeCoverage]
        public override Asn1Object ToAsn1Object()
        {
            Asn1EncodableVector uriReferenceValues = new Asn1EncodableVector();
            uriReferenceValues.Add(new DerIA5String(UniformResourceIdentifier));

            // The static Equals acts as a null test here; a null algorithm is left out of the
            // SEQUENCE entirely.
            if (!Equals(HashAlgorithm, null))
                uriReferenceValues.Add(HashAlgorithm.ToAsn1Object());
            // A null hash value is left out; otherwise the bytes become a BIT STRING with no
            // unused bits. The optional fields carry no tags, so their presence changes the
            // element count.
            if (HashValue != null)
                uriReferenceValues.Add(new DerBitString(HashValue));

            return new DerSequence(uriReferenceValues);
        }
    }
}
