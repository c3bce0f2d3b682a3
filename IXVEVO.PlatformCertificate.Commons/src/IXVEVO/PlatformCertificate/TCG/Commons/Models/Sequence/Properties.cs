using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence
{
    /// <summary>
    /// A platform property: SEQUENCE { propertyName UTF8String, propertyValue UTF8String }.
    /// </summary>
    public class Properties : Asn1Encodable
    {
        public string PropertyName { get; init; }

        public string PropertyValue { get; init; }

        public Properties(string propertyName, string propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return new DerSequence(new DerUtf8String(PropertyName), new DerUtf8String(PropertyValue));
        }
    }
}
