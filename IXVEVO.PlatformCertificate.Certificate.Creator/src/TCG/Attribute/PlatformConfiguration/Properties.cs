/*
 * Encodes one platform property as a DER SEQUENCE of two UTF8Strings, name first and then value;
 * the pair is fixed at construction and read only by ToAsn1Object.
 */
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;

internal class Properties : Asn1Encodable
{
    public Properties(string propertyName, string propertyValue)
    {
        PropertyName = propertyName;
        PropertyValue = propertyValue;
    }

    private string PropertyName { get; }
    private string PropertyValue { get; }

    public override Asn1Object ToAsn1Object()
    {
        Asn1EncodableVector v = new Asn1EncodableVector();
        v.Add(new DerUtf8String(PropertyName));
        v.Add(new DerUtf8String(PropertyValue));

        return new DerSequence(v);
    }
}
