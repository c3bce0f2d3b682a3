/*
 * Fixed SMBIOS and TCG component-class values; 17 is the SMBIOS Memory Device structure type.
 */
namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios.Constants
{
    public static class SmbiosConstants
    {
        public const byte SmbiosTypeMemoryDevice = 17;
        public const string ComponentClassRegistry = "2.23.133.18.3.1";
        public const string RamComponentClassValue = "00060001";
    }
}
