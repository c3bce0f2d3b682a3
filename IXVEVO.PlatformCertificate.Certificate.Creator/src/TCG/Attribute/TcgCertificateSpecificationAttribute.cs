/*
 * Encodes a TCG specification version as a DER SEQUENCE of three INTEGERs: major, minor and
 * revision.
 */
using System.Diagnostics.CodeAnalysis;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute
{
    /// <summary>
    /// {
    ///     majorVersion INTEGER(1..255),
    ///     minorVersion INTEGER(0..255),
    ///     revisionVersion INTEGER(0..255)
    ///}
    /// </summary>
    [ExcludeFromCodeCoverage]
   internal class TcgCertificateSpecificationAttribute : Asn1Encodable
   {
       /// <summary>
       /// The ranges in the summary (major 1 to 255, minor and revision 0 to 255) are not checked;
       /// any int is encoded as given.
       /// </summary>
       internal TcgCertificateSpecificationAttribute(int majorVersion, int minorVersion, int revision)
        {
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            Revision = revision;
        }

        private int MajorVersion { get; }
        private int MinorVersion { get; }
        private int Revision { get; }

        public override Asn1Object ToAsn1Object()
        {
            Asn1EncodableVector seq = new Asn1EncodableVector();
            seq.Add(new DerInteger(MajorVersion));
            seq.Add(new DerInteger(MinorVersion));
            seq.Add(new DerInteger(Revision));
            return new DerSequence(seq);
        }
    }
}
