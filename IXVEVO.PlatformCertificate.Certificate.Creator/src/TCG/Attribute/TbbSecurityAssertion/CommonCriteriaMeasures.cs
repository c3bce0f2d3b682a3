/*
 * Holds a Common Criteria evaluation record and encodes it as a DER SEQUENCE in the order given in
 * the summary: the version as IA5String, assurance level, evaluation status and strength of
 * function as ENUMERATED, and plus as BOOLEAN. No value is checked here, so the caller must supply
 * a version that fits IA5String.
 */
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion
{
    /// <summary>
    ///     {
    ///         version IA5String,
    ///         assurancelevel EvaluationAssuranceLevel,
    ///         evaluationStatus EvaluationStatus,
    ///         plus BOOLEAN,
    ///         strengthOfFunction StrengthOfFunction
    ///     }
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CommonCriteriaMeasures : Asn1Encodable
    {
        public CommonCriteriaMeasures(string version, EvaluationAssuranceLevel assuranceLevel,
            EvaluationStatus evaluationStatus, bool plus, StrengthOfFunction strengthOfFunction)
        {
            Version = version;
            AssuranceLevel = assuranceLevel;
            EvaluationStatus = evaluationStatus;
            Plus = plus;
            StrengthOfFunction = strengthOfFunction;
        }

        private string Version { get; }
        private EvaluationAssuranceLevel AssuranceLevel { get; }
        private EvaluationStatus EvaluationStatus { get; }
        private bool Plus { get; }
        private StrengthOfFunction StrengthOfFunction { get; }

        public override Asn1Object ToAsn1Object()
        {
            Asn1EncodableVector v = new Asn1EncodableVector();
            v.Add(new DerIA5String(Version));
            // The cast writes the enum's numeric value, so the C# enum members must carry the same
            // numbers as the ASN.1 enumeration for the encoding to decode correctly.
            v.Add(new DerEnumerated((int)AssuranceLevel));
            v.Add(new DerEnumerated((int)EvaluationStatus));
            // Uses the shared DerBoolean instances, so true encodes as FF and false as 00.
            v.Add(Plus ? DerBoolean.True : DerBoolean.False);
            v.Add(new DerEnumerated((int)StrengthOfFunction));
            return new DerSequence(v);
        }
    }
}
