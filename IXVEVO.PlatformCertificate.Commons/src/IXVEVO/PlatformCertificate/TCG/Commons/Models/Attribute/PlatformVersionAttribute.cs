using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The platform version attribute.
    /// </summary>
    public class PlatformVersionAttribute : PlatformStringAttribute
    {
        /// <summary>
        /// The attribute type.
        /// </summary>
        public static readonly DerObjectIdentifier Id = TcgObjectIdentifiers.TcgAtPlatformVersion;

        public PlatformVersionAttribute(string utf8String) : base(Id, utf8String)
        {
        }
    }
}
