/*
 * Builds and signs a TCG platform attribute certificate with BouncyCastle. The private
 * constructor, reached through CreateInstance, sets the holder from the EK certificate's issuer
 * and serial, the issuer name, a ten-year validity window and the serial number. AddAttributes
 * hands the same generator to PlatformCertificateAttributeBuilder, and AddExtensions adds
 * certificate-policy and subject-alternative-name extensions. Generate signs the result with a
 * 2048-bit RSA key pair created once for the type, so every certificate from one process is signed
 * with the same key.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.Factory;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Extension;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Builder
{
    internal class PlatformCertificateBuilder : IPlatformCertificateBuilder
    {
        private const int CertificateValidityYears = 10;

        /// <summary>
        /// A static field, so the key is shared by every instance.
        /// </summary>
        private static readonly AsymmetricCipherKeyPair KeyPair = GetKeyPairFromCsp();

        private X509V2AttributeCertificateGenerator PlatformCertGen { get; set; }

        /// <summary>
        /// certificateSerialNo must be hexadecimal text, and caIssuer a name string that X509Name
        /// can parse.
        /// </summary>
        internal static PlatformCertificateBuilder CreateInstance(string certificateSerialNo, X509Certificate2 ekCert, string caIssuer)
        {
            return new PlatformCertificateBuilder(certificateSerialNo, ekCert, caIssuer);
        }

        public X509V2AttributeCertificate Generate()
        {
            // SHA-256 with RSA over the static private key covers every attribute and extension
            // added so far.
            ISignatureFactory signingFactory =
                new Asn1SignatureFactory("SHA-256withRSA", KeyPair.Private);
            return new X509V2AttributeCertificate(PlatformCertGen.Generate(signingFactory).GetEncoded());
        }

        public IPlatformCertificateBuilder AddAttributes(
            PlatformConfigurationAttribute platformConfig,
            TbbSecurityAssertionValues tbbValues,
            bool includeRimUrl,
            string systemBoardId,
            string systemBiosVersion)
        {
            // Reassigning is harmless because Build returns the generator that was passed in. The
            // attribute order is: credential type, platform configuration, optional URI, TBB
            // assertions, certificate spec, platform spec.
            PlatformCertGen = PlatformCertificateAttributeBuilder.CreateInstance(PlatformCertGen)
                .AddCredentialTypeAttribute()
                .AddPlatformConfigurationAttribute(platformConfig)
                .AddPlatformConfigurationUriAttribute(includeRimUrl, systemBoardId, systemBiosVersion)
                .AddTbbSecurityAssertionAttribute(tbbValues)
                .AddTcgCertificateSpecificationAttribute()
                .AddTcgPlatformSpecificationAttribute()
                .Build();
            return this;
        }

        public IPlatformCertificateBuilder AddExtensions(Platform platform)
        {
            var certPolicies = CertificatePoliciesExtensionFactory.Create();
            // Both extensions are marked non-critical.
            PlatformCertGen.AddExtension(X509Extensions.CertificatePolicies.ToString(), false, certPolicies.Build());

            var altNames = SubjectAlternativeNameFactory.FromDeviceComponentPlatform(platform).Build();

            PlatformCertGen.AddExtension(X509Extensions.SubjectAlternativeName.ToString(), false, altNames);

            return this;
        }

        private PlatformCertificateBuilder(
            string certificateSerialNo,
            X509Certificate2 ekCert,
            string caIssuer)
        {
            PlatformCertGen = new X509V2AttributeCertificateGenerator();

            var now = DateTime.UtcNow;
            // Rebuilding from whole fields drops sub-second ticks, so notBefore and notAfter hold
            // whole seconds.
            var start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
            var end = start.AddYears(CertificateValidityYears);

            // The holder names the EK certificate's issuer, parsed from its raw DER bytes rather
            // than from a display string.
            var holderIssuerName = X509Name.GetInstance(Asn1Object.FromByteArray(ekCert.IssuerName.RawData));
            var issuerName = new X509Name(caIssuer);
            // Radix 16: "1A" gives 26, and text that is not hexadecimal throws.
            var serialNo = new BigInteger(certificateSerialNo, 16);

            PlatformCertGen.SetHolder(new AttributeCertificateHolder(holderIssuerName, new BigInteger(Helper.FromHexString(ekCert.SerialNumber))));

            PlatformCertGen.SetIssuer(new AttributeCertificateIssuer(issuerName));

            PlatformCertGen.SetNotBefore(start);
            PlatformCertGen.SetNotAfter(end);
            PlatformCertGen.SetSerialNumber(serialNo);
        }

        private static AsymmetricCipherKeyPair GetKeyPairFromCsp()
        {
            // DotNetUtilities turns the .NET key into a BouncyCastle pair that includes the
            // private half needed for signing.
            RSA rsaKeyPair = new RSACryptoServiceProvider(2048);
            return DotNetUtilities.GetRsaKeyPair(rsaKeyPair);
        }
    }
}
