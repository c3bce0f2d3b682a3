/*
 * Declares the outer certificate builder: AddAttributes and AddExtensions fill a generator, and
 * Generate signs whatever it holds at that moment into an X.509 v2 attribute certificate. Because
 * of this, both Add calls belong before Generate.
 */
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Builder
{
    internal interface IPlatformCertificateBuilder
    {
        X509V2AttributeCertificate Generate();

        IPlatformCertificateBuilder AddAttributes(
            PlatformConfigurationAttribute platformConfig, 
            TbbSecurityAssertionValues tbbValues, 
            bool includeRimUrl, 
            string systemBoardId,
            string systemBiosVersion);

        IPlatformCertificateBuilder AddExtensions(Platform platform);
    }
}
