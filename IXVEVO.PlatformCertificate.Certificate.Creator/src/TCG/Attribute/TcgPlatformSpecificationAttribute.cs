/*
 * Encodes the platform specification attribute as a SEQUENCE of a nested version SEQUENCE (major,
 * minor, revision) and a platform class written as a 4-byte OCTET STRING.
 */
using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute
{
    /// <summary>
    ///     {
    ///     version TCG_VERSION,
    ///     platformClass OCTET STRING(SIZE(4))
    ///}
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class TcgPlatformSpecificationAttribute : Asn1Encodable
    {
        internal TcgPlatformSpecificationAttribute(int majorVersion, int minorVersion, int revision, string platformClass)
        {
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            Revision = revision;
            PlatformClass = platformClass;
        }

        private int MajorVersion { get; }
        private int MinorVersion { get; }
        private int Revision { get; }
        private string PlatformClass { get; }

        public override Asn1Object ToAsn1Object()
        {
            var seq = new Asn1EncodableVector();
            
            // The version is its own inner SEQUENCE rather than three loose integers, matching the
            // TCG_VERSION field in the summary.
            var tcgVersion = new Asn1EncodableVector
            {
                new DerInteger(MajorVersion),
                new DerInteger(MinorVersion),
                new DerInteger(Revision)
            };
            seq.Add(new DerSequence(tcgVersion));


            // The class string is read as hex, and the low 4 bytes are kept with zero padding on
            // the left. For example, "1" gives 00 00 00 01 and "FFFFFFFF" gives FF FF FF FF, with
            // the sign byte dropped.
            seq.Add(new DerOctetString(Helper.GetOctetByteArray(PlatformClass, 4)));


            return new DerSequence(seq);
        }
    }
}
