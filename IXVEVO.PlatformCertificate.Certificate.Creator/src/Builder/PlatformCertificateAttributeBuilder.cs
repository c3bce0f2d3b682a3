/*
 * Wraps a BouncyCastle X509V2AttributeCertificateGenerator and writes TCG platform-certificate
 * attributes into it, one X509Attribute per Add call, each keyed by an OID from PlatformCertOids.
 * Every Add method changes the same generator passed to CreateInstance and returns this, so calls
 * chain and attributes build up in call order. Build returns that same generator reference. The
 * configuration URI is the only attribute that can be skipped, and its URL is put together from a
 * fixed root, the board id and a reshaped BIOS version string.
 */
using System;
using System.Linq;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Builder
{
    internal class PlatformCertificateAttributeBuilder : IPlatformCertificateAttributeBuilder
    {
        /// <summary>
        /// These three values become major 1, minor 1 and revision 19 in the
        /// certificate-specification attribute.
        /// </summary>
        private const int PlatformCertMajorVersion = 1;
        private const int PlatformCertMinorVersion = 1;
        private const int PlatformCertRevision = 19;
        private const string PlatformConfigurationUriRoot = "https://downloads.vendor.example/pub/pcbios";

        private X509V2AttributeCertificateGenerator PlatformCertGen { get; }

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance; the caller keeps
        /// the generator, which this builder changes in place.
        /// </summary>
        internal static PlatformCertificateAttributeBuilder CreateInstance(X509V2AttributeCertificateGenerator platformCertGen)
        {
            return new PlatformCertificateAttributeBuilder(platformCertGen);
        }

        public IPlatformCertificateAttributeBuilder AddCredentialTypeAttribute()
        {
            // The credential type is fixed to a root platform certificate and takes no input.
            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.CredentialType, 
                new TcgCertificateType(TcgCertificateType.Enumerated.RootPlatformCert).ToAsn1Object()));
            return this;
        }

        public X509V2AttributeCertificateGenerator Build()
        {
            return PlatformCertGen;
        }

        public IPlatformCertificateAttributeBuilder AddTbbSecurityAssertionAttribute(TbbSecurityAssertionValues tbbValues)
        {
            // The three flag tuples and the first and fifth platform flags are constants; only
            // four platform flags come from tbbValues.
            var flagPair = Tuple.Create(true, true);
            var flagTriple = Tuple.Create(true, false, true);
            var flagQuad = Tuple.Create(true, true, true, true);
            var platformFlags = Tuple.Create(true, tbbValues.IsRtmTypeHybrid, tbbValues.HasPhysicalTamperProtection,
                tbbValues.HasPhysicalTamperDetection, true, tbbValues.HasExternalDmaSupport);

            // Apart from the platform flags, every argument is a literal, so two calls with equal
            // tbbValues encode the same assertion.
            var tbbAttr = new TbbSecurityAssertionAttribute(
                0,
                null,
                null,
                MeasurementRootType.HybridType,
                flagPair, flagTriple, flagQuad, platformFlags, true, "");

            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.TbbSecurityAssertion, 
                tbbAttr.ToAsn1Object()));
            return this;
        }

        public IPlatformCertificateAttributeBuilder AddTcgPlatformSpecificationAttribute()
        {
            // The platform specification is written from literals (1, 5, revision 23, text
            // "0001"), unlike the certificate specification, which uses the named constants.
            var attribute = new TcgPlatformSpecificationAttribute(1, 5, 23, "0001");
            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.TcgPlatformSpecification, 
                attribute.ToAsn1Object()));
            return this;
        }

        public IPlatformCertificateAttributeBuilder AddTcgCertificateSpecificationAttribute()
        {
            var attribute = new TcgCertificateSpecificationAttribute(PlatformCertMajorVersion, PlatformCertMinorVersion,
                PlatformCertRevision);
            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.TcgCertificateSpecification, 
                attribute.ToAsn1Object()));
            return this;
        }

        public IPlatformCertificateAttributeBuilder AddPlatformConfigurationAttribute(PlatformConfigurationAttribute componentData)
        {
            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.PlatformConfigurationV2, 
                componentData.ToAsn1Object()));
            return this;
        }

        public IPlatformCertificateAttributeBuilder AddPlatformConfigurationUriAttribute(
            bool includeRimUrl,
            string systemBoardId,
            string systemBiosVersion)
        {
            // With the flag false, the chain continues and the generator simply has no
            // configuration URI attribute.
            if (!includeRimUrl) return this;

            var platformUri = new UriReference(FormatRimBundleUrl(systemBoardId, systemBiosVersion), null, null);
            PlatformCertGen.AddAttribute(new X509Attribute(PlatformCertOids.PlatformConfigUri, 
                platformUri.ToAsn1Object()));
            return this;
        }

        private PlatformCertificateAttributeBuilder(X509V2AttributeCertificateGenerator platformCertGen)
        {
            PlatformCertGen = platformCertGen;
        }

        /// <summary>
        /// Example: board "B1" and version "A01 v2 12.34.5678" give the root followed by
        /// "/B1/A01_12345678.zip"; when the version cannot be reshaped, the URL ends in "/B1/.zip".
        /// </summary>
        private static string FormatRimBundleUrl(string systemBoardId, string systemBiosVersion)
        {
            var systemVersion = FormatSystemVersionForRim(systemBiosVersion);
            return $"{PlatformConfigurationUriRoot}/{systemBoardId}/{systemVersion}.zip";
        }

        private static string FormatSystemVersionForRim(string systemBiosVersion)
        {
            // Split(' ') keeps empty entries, so doubled spaces count as parts; a null version
            // throws here.
            var versionParts = systemBiosVersion.Split(' ').ToList();
            // The third part must have at least 8 characters, otherwise the version segment is
            // empty.
            if ((versionParts.Count < 3) || (versionParts[2].Length < 8))
                return "";

            // First part, an underscore, then the third part with all dots removed: "12.34.5678"
            // becomes "12345678".
            return $"{versionParts[0].Trim()}_{versionParts[2].Trim().Replace(".", "")}";
        }
    }
}
