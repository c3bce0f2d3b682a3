using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The platform model attribute.
    /// </summary>
    public class PlatformModelAttribute : PlatformStringAttribute
    {
        /// <summary>
        /// The attribute type.
        /// </summary>
        public static readonly DerObjectIdentifier Id = TcgObjectIdentifiers.TcgAtPlatformModel;

        public PlatformModelAttribute(string utf8String) : base(Id, utf8String)
        {
        }
    }
}
