/*
 * Holds a FIPS evaluation level and encodes it as a DER SEQUENCE of the version as IA5String, the
 * security level as ENUMERATED from its numeric enum value, and plus as BOOLEAN.
 */
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion
{
    /// <summary>
    ///     {
    ///         version IA5String,
    ///         level SecurityLevel,
    ///         plus BOOLEAN
    ///     }
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FipsLevel : Asn1Encodable
    {
        public FipsLevel(string version, SecurityLevel securityLevel, bool plus)
        {
            Version = version;
            SecurityLevel = securityLevel;
            Plus = plus;
        }

        private string Version { get; }
        private SecurityLevel SecurityLevel { get; }
        private bool Plus { get; }

        public override Asn1Object ToAsn1Object()
        {
            var v = new Asn1EncodableVector();
            v.Add(new DerIA5String(Version));
            // The SecurityLevel member numbers are written as they are, so they must match the
            // ASN.1 enumeration.
            v.Add(new DerEnumerated((int)SecurityLevel));
            v.Add(Plus ? DerBoolean.True : DerBoolean.False);
            return new DerSequence(v);
        }
    }
}
