/*
 * Collects PolicyInformation entries in the order they are added and builds a CertificatePolicies
 * extension value from them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Extension
{
    [ExcludeFromCodeCoverage]
    internal class CertificatePoliciesFactory
    {
        private readonly List<PolicyInformation> _policies;

        /// <summary>
        /// Construction goes only through Create, and AddPolicyInformation returns the same factory
        /// so calls can be chained before Build.
        /// </summary>
        public static CertificatePoliciesFactory Create()
        {
            return new CertificatePoliciesFactory();
        }

        public CertificatePoliciesFactory AddPolicyInformation(PolicyInformation pi)
        {
            _policies.Add(pi);
            return this;
        }

        public CertificatePolicies Build()
        {
            return new CertificatePolicies(_policies.ToArray());
        }

        private CertificatePoliciesFactory()
        {
            _policies = new List<PolicyInformation>();
        }
    }
}
