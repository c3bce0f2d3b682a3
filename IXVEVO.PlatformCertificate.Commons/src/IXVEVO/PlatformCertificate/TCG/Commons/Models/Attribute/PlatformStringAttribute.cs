using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X500;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute
{
    /// <summary>
    /// A TCG platform attribute with UTF8String syntax, encoded as the attribute type and value
    /// that the platform certificate's subject alternative name carries.
    /// </summary>
    public abstract class PlatformStringAttribute : Asn1Encodable
    {
        private readonly DerObjectIdentifier _id;

        /// <summary>
        /// The attribute value.
        /// </summary>
        public string Utf8String { get; init; }

        protected PlatformStringAttribute(DerObjectIdentifier id, string utf8String)
        {
            _id = id;
            Utf8String = utf8String;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return new AttributeTypeAndValue(_id, new DerUtf8String(Utf8String)).ToAsn1Object();
        }
    }
}
