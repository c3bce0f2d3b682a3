/*
 * Pairs an address kind with its text value, such as a MAC, and encodes them as a two-element DER
 * SEQUENCE: the OBJECT IDENTIFIER first, then a UTF8String.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// SEQUENCE { addressType OBJECT IDENTIFIER, addressValue UTF8String }.
    /// </summary>
    public class ComponentAddress : Asn1Encodable
    {
        public AddressType AddressType { get; init; }

        public string AddressValue { get; init; }

        public ComponentAddress(AddressType addressType, string addressValue)
        {
            AddressType = addressType;
            AddressValue = addressValue;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // AddressType supplies its OID through its own ToAsn1Object. The value is written as
            // given, with no format check.
            return new DerSequence(AddressType, new DerUtf8String(AddressValue));
        }
    }
}
