using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Constant
{
    /// <summary>
    /// Object identifiers of the TCG Platform Certificate Profile.
    /// </summary>
    public static class TcgObjectIdentifiers
    {
        /// <summary>tcg-at-tcgPlatformSpecification</summary>
        public static readonly DerObjectIdentifier TcgAtTcgPlatformSpecification = new("2.23.133.2.17");

        /// <summary>tcg-at-tbbSecurityAssertions</summary>
        public static readonly DerObjectIdentifier TcgAtTbbSecurityAssertions = new("2.23.133.2.19");

        /// <summary>tcg-at-tcgCredentialType</summary>
        public static readonly DerObjectIdentifier TcgAtTcgCredentialType = new("2.23.133.2.25");

        /// <summary>tcg-at-platformManufacturerStr</summary>
        public static readonly DerObjectIdentifier TcgAtPlatformManufacturerStr = new("2.23.133.5.1.1");

        /// <summary>tcg-at-platformModel</summary>
        public static readonly DerObjectIdentifier TcgAtPlatformModel = new("2.23.133.5.1.4");

        /// <summary>tcg-at-platformVersion</summary>
        public static readonly DerObjectIdentifier TcgAtPlatformVersion = new("2.23.133.5.1.5");

        /// <summary>tcg-at-platformSerial</summary>
        public static readonly DerObjectIdentifier TcgAtPlatformSerial = new("2.23.133.5.1.6");

        /// <summary>tcg-at-platformConfiguration-v2</summary>
        public static readonly DerObjectIdentifier TcgAtPlatformConfigurationV2 = new("2.23.133.5.1.7.2");

        /// <summary>tcg-address-ethernetmac</summary>
        public static readonly DerObjectIdentifier TcgAddressEthernetMac = new("2.23.133.17.1");

        /// <summary>tcg-address-wlanmac</summary>
        public static readonly DerObjectIdentifier TcgAddressWlanMac = new("2.23.133.17.2");

        /// <summary>tcg-address-bluetoothmac</summary>
        public static readonly DerObjectIdentifier TcgAddressBluetoothMac = new("2.23.133.17.3");

        /// <summary>tcg-registry-componentClass-tcg</summary>
        public static readonly DerObjectIdentifier TcgRegistryComponentClassTcg = new("2.23.133.18.3.1");
    }
}
