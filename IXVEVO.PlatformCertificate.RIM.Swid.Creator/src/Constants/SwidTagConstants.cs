namespace IXVEVO.PlatformCertificate.RIM.Swid.Creator.Constants
{
    /// <summary>
    /// Provides constants used for generating SWID tags.
    /// </summary>
    public static class SwidTagConstants
    {
        /// <summary>Prefix for NIST namespace.</summary>
        public const string PrefixNist = "n8060";

        /// <summary>Prefix for RIM namespace.</summary>
        public const string PrefixRim = "rim";

        /// <summary>Prefix for NS2 namespace.</summary>
        public const string PrefixNs2 = "ns2";

        /// <summary>Prefix for SHA256 namespace.</summary>
        public const string PrefixSha256 = "SHA256";

        /// <summary>Prefix for XSI namespace.</summary>
        public const string PrefixXsi = "xsi"; 

        /// <summary>ISO namespace.</summary>
        public const string NamespaceIso = "http://standards.iso.org/iso/19770/-2/2015/schema.xsd";

        /// <summary>NIST namespace.</summary>
        public const string NamespaceNist = "http://csrc.nist.gov/ns/swid/2015-extensions/1.0";

        /// <summary>RIM namespace.</summary>
        public const string NamespaceRim = "https://trustedcomputinggroup.org/wp-content/uploads/TCG_RIM_Model";

        /// <summary>SHA256 namespace.</summary>
        public const string NamespaceSha256 = "http://www.w3.org/2001/04/xmlenc#sha256";

        /// <summary>XSI namespace.</summary>
        public const string NamespaceXsi = "http://www.w3.org/2001/XMLSchema-instance"; 

        /// <summary>Default entity name.</summary>
        public const string DefaultEntityName = "IXVEVO Inc.";

        /// <summary>Default regid.</summary>
        public const string DefaultRegId = "IXVEVO.example";

        /// <summary>Default role.</summary>
        public const string DefaultRole = "softwareCreator tagCreator";

        /// <summary>Default binding spec.</summary>
        public const string DefaultBindingSpec = "PC Client RIM";

        /// <summary>Default binding spec version.</summary>
        public const string DefaultBindingSpecVersion = "1.1.0";

        /// <summary>Default platform manufacturer ID.</summary>
        public const string DefaultPlatformManufacturerId = "1.3.6.1.4.1.58515";

        /// <summary>Default corpus value.</summary>
        public const string DefaultCorpus = "false";

        /// <summary>Default patch value.</summary>
        public const string DefaultPatch = "false";

        /// <summary>Default supplemental value.</summary>
        public const string DefaultSupplemental = "false";

        /// <summary>Default tag version.</summary>
        public const string DefaultTagVersion = "0";

        /// <summary>Default version scheme.</summary>
        public const string DefaultVersionScheme = "alphanumeric";

        /// <summary>Default language.</summary>
        public const string DefaultLang = "en";

        /// <summary>Default payload type value.</summary>
        public const string DefaultPayloadTypeValue = "Indirect";

        /// <summary>Key for corpus attribute.</summary>
        public const string KeyCorpus = "corpus";

        /// <summary>Key for name attribute.</summary>
        public const string KeyName = "name";

        /// <summary>Key for patch attribute.</summary>
        public const string KeyPatch = "patch";

        /// <summary>Key for supplemental attribute.</summary>
        public const string KeySupplemental = "supplemental";

        /// <summary>Key for tag ID attribute.</summary>
        public const string KeyTagId = "tagId";

        /// <summary>Key for tag version attribute.</summary>
        public const string KeyTagVersion = "tagVersion";

        /// <summary>Key for version attribute.</summary>
        public const string KeyVersion = "version";

        /// <summary>Key for version scheme attribute.</summary>
        public const string KeyVersionScheme = "versionScheme";

        /// <summary>Key for language attribute.</summary>
        public const string KeyLang = "lang";

        /// <summary>Key for href attribute.</summary>
        public const string KeyHref = "href";

        /// <summary>Key for rel attribute.</summary>
        public const string KeyRel = "rel";
        
        /// <summary>Key for product attribute.</summary>
        public const string KeyProduct = "product";

        /// <summary>Key for binding spec attribute.</summary>
        public const string KeyBindingSpec = "bindingSpec";

        /// <summary>Key for binding spec version attribute.</summary>
        public const string KeyBindingSpecVersion = "bindingSpecVersion";

        /// <summary>Key for firmware manufacturer string attribute.</summary>
        public const string KeyFirmwareManufacturerStr = "firmwareManufacturerStr";

        /// <summary>Key for firmware version attribute.</summary>
        public const string KeyFirmwareVersion = "firmwareVersion";

        /// <summary>Key for PC URI global attribute.</summary>
        public const string KeyPcUriGlobal = "pcUriGlobal";

        /// <summary>Key for platform manufacturer ID attribute.</summary>
        public const string KeyPlatformManufacturerId = "platformManufacturerId";

        /// <summary>Key for platform manufacturer string attribute.</summary>
        public const string KeyPlatformManufacturerStr = "platformManufacturerStr";

        /// <summary>Key for platform model attribute.</summary>
        public const string KeyPlatformModel = "platformModel";

        /// <summary>Key for platform version attribute.</summary>
        public const string KeyPlatformVersion = "platformVersion";

        /// <summary>Key for role attribute.</summary>
        public const string KeyRole = "role";

        /// <summary>Key for regid attribute.</summary>
        public const string KeyRegId = "regid";

        /// <summary>Key for payload type attribute.</summary>
        public const string KeyPayloadType = "payloadType";

        /// <summary>Key for PC URI local attribute.</summary>
        public const string KeyPcUriLocal = "pcUriLocal";

        /// <summary>Element name for SoftwareIdentity.</summary>
        public const string ElementSoftwareIdentity = "SoftwareIdentity";

        /// <summary>Element name for Entity.</summary>
        public const string ElementEntity = "Entity";

        /// <summary>Element name for Link.</summary>
        public const string ElementLink = "Link";

        /// <summary>Element name for Meta.</summary>
        public const string ElementMeta = "Meta";

        /// <summary>Default PC URI global.</summary>
        public const string DefaultPcUriGlobal = "https://ftp.ext.hp.example/pub/pcbios";

        /// <summary>Default link href.</summary>
        public const string DefaultLinkHref = "";

        /// <summary>Default root folder for manifests.</summary>
        public const string DefaultRootFolder = "file:///boot/EFI/tcg/manifest/";

        /// <summary>
        /// Directory prefix for pcUriLocal. The base name plus ".swidtag" is appended directly with
        /// no separator, so the trailing slash must stay. It sits under the same boot manifest root
        /// as DefaultRootFolder.
        /// </summary>
        public const string DefaultPcUriLocalPrefix = @"file:///boot/EFI/tcg/manifest/swidtag/";

        /// <summary>
        /// Directory prefix for the File element's name. The base name plus ".rimel" is appended
        /// directly, so the trailing slash is required. It is a sibling of the swidtag folder under
        /// the same manifest root.
        /// </summary>
        public const string DefaultRimelPathPrefix = @"file:///boot/EFI/tcg/manifest/rim/";

        /// <summary>Element name for Payload.</summary>
        public const string ElementPayload = "Payload";

        /// <summary>Element name for Directory.</summary>
        public const string ElementDirectory = "Directory";

        /// <summary>Element name for File.</summary>
        public const string ElementFile = "File";

        /// <summary>Attribute key for type.</summary>
        public const string KeyType = "type";

        /// <summary>Attribute key for size.</summary>
        public const string KeySize = "size";

        /// <summary>Attribute key for hash.</summary>
        public const string KeyHash = "hash";

        /// <summary>Default directory name.</summary>
        public const string DefaultDirectoryName = "rim";

        /// <summary>Default directory type.</summary>
        public const string DefaultDirectoryType = "ns2:Directory";
        
        /// <summary>Default file type.</summary>
        public const string DefaultFileType = "ns2:File";

        /// <summary>Attribute key for support RIM format.</summary>
        public const string KeySupportRimFormat = "supportRimFormat";

        /// <summary>Default support RIM format value.</summary>
        public const string DefaultSupportRimFormatValue = "TCG_Event_Log_Assertion";

        /// <summary>Expected version registry value.</summary>
        public const string ExpectedVersionRegistry = "2.23.133.18.3.1";

        /// <summary>Expected version value.</summary>
        public const string ExpectedVersionValue = "00130003";
    }
}
