using Org.BouncyCastle.Asn1;
using System;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.Math;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Component Class
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class ComponentClass : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new ComponentClass instance
        /// </summary>
        /// <param name="componentClassRegistry">Component Class Registry</param>
        /// <param name="componentClassValue">Component Class Value</param>
        public ComponentClass(string componentClassRegistry, string componentClassValue)
        {
            ComponentClassRegistry = componentClassRegistry;
            ComponentClassValue = componentClassValue;
        }

        private string ComponentClassRegistry { get; }
        internal string ComponentClassValue { get; }

        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            var asn1EncodableVector = new Asn1EncodableVector();
            asn1EncodableVector.Add(new DerObjectIdentifier(ComponentClassRegistry));
            asn1EncodableVector.Add(new DerOctetString(Helper.GetOctetByteArray(ComponentClassValue, 4)));

            return new DerSequence(asn1EncodableVector);
        }
    }
}
