/*
 * Holds one certificate policy as an OID string plus a map from qualifier OID to qualifier text,
 * and re-encodes it as DER. The values come either from the caller or from a BouncyCastle
 * PolicyInformation, and both paths fill the same two properties that ToAsn1Object reads.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData.Extensions
{
    /// <summary>
    /// Certificate Policies
    /// https://www.ietf.org/rfc/rfc3280.txt
    /// </summary>
    public class PlatformCertificatePolicies : Asn1Encodable
    {
        /// <summary>
        /// Policy Identifier oid
        /// </summary>
        public string PolicyIdentifier { get; init; }

        /// <summary>
        /// Policy Qualifier
        /// </summary>
        public Dictionary<string, string> PolicyQualifiers { get; init; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="policyIdentifier"></param>
        /// <param name="policyQualifier"></param>
        public PlatformCertificatePolicies(string policyIdentifier, Dictionary<string, string> policyQualifier)
        {
            // The dictionary is stored by reference, not copied, so later changes by the caller
            // show in the encoding.
            PolicyIdentifier = policyIdentifier;
            PolicyQualifiers = policyQualifier;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="policyInformation"></param>
        public PlatformCertificatePolicies(PolicyInformation policyInformation)
        {
            Dictionary<string, string> policyQualifier = new();
            // With no qualifiers the map stays empty rather than null.
            if (policyInformation.PolicyQualifiers != null)
            {
                foreach (Asn1Encodable policyQualifierInfo in policyInformation.PolicyQualifiers)
                {
                    PolicyQualifierInfo pq = PolicyQualifierInfo.GetInstance(policyQualifierInfo);
                    // Dictionary.Add throws if two qualifiers share a qualifier OID, so such input
                    // makes the whole constructor fail.
                    policyQualifier.Add(pq.PolicyQualifierId.Id, pq.Qualifier.ToString() ?? string.Empty);
                }
            }

            PolicyIdentifier = policyInformation.PolicyIdentifier.Id;
            PolicyQualifiers = policyQualifier;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Every key must be dotted OID text that DerObjectIdentifier can parse, and every
            // value is written as a UTF-8 string; an empty map gives an empty qualifier sequence.
            PolicyQualifierInfo[] qualifiers = PolicyQualifiers.Select(
                pq => new PolicyQualifierInfo(new DerObjectIdentifier(pq.Key),
                new DerUtf8String(pq.Value))).ToArray();

            // The single PolicyInformation is wrapped in an outer one-element sequence.
            return new DerSequence(
                new PolicyInformation(
                    new DerObjectIdentifier(PolicyIdentifier),
                    new DerSequence(qualifiers)
                    )
                );
        }
    }
}
