/*
 * Builds a certificate policies value holding one policy information entry with a fixed policy OID
 * and a user notice qualifier carrying fixed text. Create returns the factory itself rather than
 * an encoded result, so the caller can still add entries or build it.
 */
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Extension;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Factory;

internal static class CertificatePoliciesExtensionFactory
{
    private const string PolicyIdentifier = "1.3.6.1.4.1.58515.1.3";
    private const string PolicyQualifierUserNoticeValue = "TCG Trusted Platform Endorsement";

    private static class QualifierOids
    {
        public const string Cps = "1.3.6.1.5.5.7.2.1";
        public const string UserNotice = "1.3.6.1.5.5.7.2.2";
    }

    internal static CertificatePoliciesFactory Create()
    {
        var certificatePoliciesFactory = CertificatePoliciesFactory.Create();
        var policyInformationFactory = CreatePolicyInformation();
        certificatePoliciesFactory.AddPolicyInformation(policyInformationFactory.Build());

        return certificatePoliciesFactory;
    }

    private static PolicyInformationFactory CreatePolicyInformation()
    {
        var policyInformationFactory = new PolicyInformationFactory();
        policyInformationFactory.PolicyIdentifier(new DerObjectIdentifier(PolicyIdentifier));
        // The qualifier is a UserNotice holding only explicit text as a UTF8String, with no notice
        // reference.
        policyInformationFactory.AddQualifier(QualifierOids.UserNotice,
            new DerSequence(new DerUtf8String(PolicyQualifierUserNoticeValue)));
        return policyInformationFactory;
    }
}
