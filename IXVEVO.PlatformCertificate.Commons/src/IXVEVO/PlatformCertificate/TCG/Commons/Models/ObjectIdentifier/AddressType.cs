using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier
{
    /// <summary>
    /// The kind of a component address, encoded as its OBJECT IDENTIFIER.
    /// </summary>
    public class AddressType : Asn1Encodable
    {
        /// <summary>
        /// The address type identifier.
        /// </summary>
        public DerObjectIdentifier Id { get; init; }

        private AddressType(DerObjectIdentifier id)
        {
            Id = id;
        }

        /// <summary>
        /// WLAN (00090003) and Bluetooth (00090004) adapters have a MAC of their kind; every other
        /// network class, Ethernet (00090002) included, gets an Ethernet MAC.
        /// </summary>
        public static AddressType CreateInstanceByComponentClassValue(string componentClassValue)
        {
            return componentClassValue switch
            {
                "00090003" => new AddressType(TcgObjectIdentifiers.TcgAddressWlanMac),
                "00090004" => new AddressType(TcgObjectIdentifiers.TcgAddressBluetoothMac),
                _ => new AddressType(TcgObjectIdentifiers.TcgAddressEthernetMac)
            };
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return Id;
        }
    }
}
