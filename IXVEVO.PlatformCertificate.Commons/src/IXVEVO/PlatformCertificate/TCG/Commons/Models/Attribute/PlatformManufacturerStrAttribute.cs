/*
 * Encodes a platform manufacturer name as an attribute type and value: the fixed
 * tcg-at-platformManufacturerStr identifier paired with the text as a UTF8String, through the
 * shared base class.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// The platform manufacturer attribute.
    /// </summary>
    public class PlatformManufacturerStrAttribute : PlatformStringAttribute
    {
        /// <summary>
        /// The attribute type.
        /// </summary>
        public static readonly DerObjectIdentifier Id = TcgObjectIdentifiers.TcgAtPlatformManufacturerStr;

        /// <summary>
        /// Only the text varies; the attribute type always comes from Id.
        /// </summary>
        public PlatformManufacturerStrAttribute(string utf8String) : base(Id, utf8String)
        {
        }
    }
}
