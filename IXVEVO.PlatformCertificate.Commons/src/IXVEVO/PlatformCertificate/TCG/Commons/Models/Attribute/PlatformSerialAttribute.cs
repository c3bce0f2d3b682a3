using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The platform serial number attribute.
    /// </summary>
    public class PlatformSerialAttribute : PlatformStringAttribute
    {
        /// <summary>
        /// The attribute type.
        /// </summary>
        public static readonly DerObjectIdentifier Id = TcgObjectIdentifiers.TcgAtPlatformSerial;

        public PlatformSerialAttribute(string utf8String) : base(Id, utf8String)
        {
        }
    }
}
