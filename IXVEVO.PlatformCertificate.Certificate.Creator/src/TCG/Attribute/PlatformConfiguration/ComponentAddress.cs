using System;
using Org.BouncyCastle.Asn1;
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration
{
    /// <summary>
    /// Component Address
    /// </summary>
    /// <remarks>
    /// Source:
    /// [TCG-PLATFORM] - TCG Wrapper Specification for Trusted Platform Attributes, Ver 1.0, Revision 25, April 27, 2021
    /// https://trustedcomputinggroup.org/wp-content/uploads/TCG_Wrapper_Specification_v1-0_r25_27-April-2021-1.pdf
    /// </remarks>
    internal class ComponentAddress : Asn1Encodable
    {
        /// <summary>
        /// Instantiate a new ComponentAddress
        /// </summary>
        /// <param name="addressTypeOid">Address Type</param>
        /// <param name="addressValue">Address Value</param>
        internal ComponentAddress(string addressTypeOid, string addressValue)
        {
            AddressType = addressTypeOid;
            AddressValue = addressValue;
        }

        internal string AddressType { get; }
        internal string AddressValue { get; }

        /// <inheritdoc />
        public override Asn1Object ToAsn1Object()
        {
            var asn1EncodableVector = new Asn1EncodableVector();
            
            if (!string.IsNullOrEmpty(AddressType))
                asn1EncodableVector.Add(new DerObjectIdentifier(AddressType));
            
            if (!string.IsNullOrEmpty(AddressValue))
                asn1EncodableVector.Add(new DerUtf8String(AddressValue));

            return new DerSequence(asn1EncodableVector);
        }
        
        /// <summary>
        /// Each Description holds the address type OID used as AddressType in encoded addresses.
        /// </summary>
        public enum Enumerated
        {
            [Description("2.23.133.17.1")]
            /** Address as 48 bits **/
            TcgAddressEthernetmac = 1,

            [Description("2.23.133.17.2")]
            /** Address as 48 bits **/
            TcgAddressWlanmac = 2,

            [Description("2.23.133.17.3")]
            /** Address as 48 bits **/
            TcgAddressBluetoothmac = 3,
        }

    }
}
