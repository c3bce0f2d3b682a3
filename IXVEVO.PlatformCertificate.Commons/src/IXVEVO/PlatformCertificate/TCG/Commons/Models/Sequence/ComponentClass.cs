using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Encoders;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// SEQUENCE { componentClassRegistry OBJECT IDENTIFIER, componentClassValue OCTET STRING (SIZE(4)) }.
    /// </summary>
    public class ComponentClass : Asn1Encodable
    {
        public ComponentClassRegistry ComponentClassRegistry { get; init; }

        /// <summary>
        /// The class value as eight hex digits, for example "00090002".
        /// </summary>
        public string ComponentClassValue { get; init; }

        public ComponentClass(ComponentClassRegistry componentClassRegistry, string componentClassValue)
        {
            ComponentClassRegistry = componentClassRegistry;
            ComponentClassValue = componentClassValue;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return new DerSequence(ComponentClassRegistry, new DerOctetString(Hex.Decode(ComponentClassValue.PadLeft(8, '0'))));
        }
    }
}
