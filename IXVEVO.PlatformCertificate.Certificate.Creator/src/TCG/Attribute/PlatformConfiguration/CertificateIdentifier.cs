using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Certificate Identifier
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 21, April 16, 2020
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification-v1.0-r21-16April2020-2.pdf
    /// </remarks>
    internal class CertificateIdentifier : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new CertificateIdentifier
        /// </summary>
        /// <param name="attributeCertIdentifier">An AttributeCertificateIdentifier</param>
        /// <param name="genericCertIdentifier">A GenericCertificateIdentifier</param>
        internal CertificateIdentifier(AttributeCertificateIdentifier attributeCertIdentifier, IssuerSerial genericCertIdentifier)
        {
            AttributeCertIdentifier = attributeCertIdentifier;
            GenericCertIdentifier = genericCertIdentifier;
        }

        private AttributeCertificateIdentifier AttributeCertIdentifier { get; }
        private IssuerSerial GenericCertIdentifier { get; }

        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            var asn1EncodableVector = new Asn1EncodableVector();
            if (AttributeCertIdentifier != null)
                asn1EncodableVector.Add(AttributeCertIdentifier.ToAsn1Object());

            if (GenericCertIdentifier != null)
                asn1EncodableVector.Add(GenericCertIdentifier.ToAsn1Object());

            return new DerSequence(asn1EncodableVector);
        }
    }
}
