/*
 * Holds TCG object identifiers as string constants under the TCG arc 2.23.133. Each one carries
 * its ASN.1 name in Description and is marked as an attribute OID by Category. The attribute
 * builder uses them as the type of each X509Attribute, so a wrong string here produces an
 * attribute of another type without any error.
 */
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Utility
{
    internal static class PlatformCertOids
    {
        [Description("tcg-at-tpmVersion")]
        [Category("Attribute")]
        public const string Version = "2.23.133.2.3";

        [Description("tcg-at-tcgCredentialType")]
        [Category("Attribute")]
        public const string CredentialType = "2.23.133.2.25";

        [Description("tcg-at-tbbSecurityAssertions")]
        [Category("Attribute")]
        public const string TbbSecurityAssertion = "2.23.133.2.19";

        [Description("tcg-at-tcgPlatformSpecification")]
        [Category("Attribute")]
        public const string TcgPlatformSpecification = "2.23.133.2.17";
        
        [Description("tcg-at-tcgCredentialSpecification")]
        [Category("Attribute")]
        public const string TcgCertificateSpecification = "2.23.133.2.23";

        [Description("tcg-at-platformConfiguration")]
        [Category("Attribute")]
        public const string PlatformConfiguration = "2.23.133.5.1.7";

        /// <summary>
        /// V1 and V2 each extend PlatformConfiguration by one arc; the builder writes platform
        /// configuration under V2.
        /// </summary>
        [Description("tcg-at-platformConfiguration-v1")]
        [Category("Attribute")]
        public const string PlatformConfigurationV1 = "2.23.133.5.1.7.1";

        [Description("tcg-at-platformConfiguration-v2")]
        [Category("Attribute")]
        public const string PlatformConfigurationV2 = "2.23.133.5.1.7.2";

        [Description("tcg-at-platformConfigUri")]
        [Category("Attribute")]
        public const string PlatformConfigUri = "2.23.133.5.1.3";
    }
}
