using System;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Issuer Serial
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class IssuerSerial : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new IssuerSerial
        /// </summary>
        public IssuerSerial(GeneralNames issuer, string serial)
        {
            Issuer = issuer;
            Serial = serial;
        }

        private GeneralNames Issuer { get; }
        private string Serial { get; }

        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            var asn1EncodableVector = new Asn1EncodableVector();
            if (Issuer != null)
                asn1EncodableVector.Add(Issuer.ToAsn1Object());

            // The serial is written as an OCTET STRING built by the helper, not as an INTEGER.
            // Null or empty parts are left out.
            if (!string.IsNullOrEmpty(Serial))
                asn1EncodableVector.Add(new DerOctetString(Helper.GetOctetByteArray(Serial)));

            return new DerSequence(asn1EncodableVector);
        }
    }
}
