using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Attribute Certificate Identifier
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class AttributeCertificateIdentifier : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new AttributeCertificateIdentifier
        /// </summary>
        /// <param name="hashAlgorithm">SingingCertificate Hash Algorithm</param>
        /// <param name="hashOverSignatureValue">signingCertificate Hash Over Signature Value</param>
        internal AttributeCertificateIdentifier(AlgorithmIdentifier hashAlgorithm, string hashOverSignatureValue)
        {
            HashAlgorithm = hashAlgorithm;
            HashOverSignatureValue = hashOverSignatureValue;
        }

        private AlgorithmIdentifier HashAlgorithm { get; }
        private string HashOverSignatureValue { get; }

        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            var asn1EncodableVector = new Asn1EncodableVector();
            if (HashAlgorithm != null)
                asn1EncodableVector.Add(HashAlgorithm.ToAsn1Object());

            if (!string.IsNullOrEmpty(HashOverSignatureValue))
                asn1EncodableVector.Add(new DerOctetString(Utility.Helper.GetOctetByteArray(HashOverSignatureValue)));

            return new DerSequence(asn1EncodableVector);
        }
    }
}
