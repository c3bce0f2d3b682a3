/*
 * Declares a fluent builder for TCG platform-certificate attributes. Each Add method appends one
 * attribute to a BouncyCastle attribute-certificate generator and returns the builder so calls
 * chain. Build hands back the generator, ready to be signed.
 */
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Builder
{
    internal interface IPlatformCertificateAttributeBuilder
    {
        X509V2AttributeCertificateGenerator Build();

        IPlatformCertificateAttributeBuilder AddCredentialTypeAttribute();

        IPlatformCertificateAttributeBuilder AddTbbSecurityAssertionAttribute(TbbSecurityAssertionValues tbbValues);

        IPlatformCertificateAttributeBuilder AddTcgPlatformSpecificationAttribute();

        IPlatformCertificateAttributeBuilder AddTcgCertificateSpecificationAttribute();

        IPlatformCertificateAttributeBuilder AddPlatformConfigurationAttribute(
            PlatformConfigurationAttribute componentData);

        /// <summary>
        /// PlatformCertificateAttributeBuilder adds nothing here when includeRimUrl is false, and
        /// otherwise builds the URL from the board id and BIOS version.
        /// </summary>
        IPlatformCertificateAttributeBuilder AddPlatformConfigurationUriAttribute(
            bool includeRimUrl,
            string systemBoardId,
            string systemBiosVersion);
    }
}
