using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData.Extensions
{
    /// <summary>
    /// Authority Information Access Extension
    /// https://www.ietf.org/rfc/rfc3280.txt
    /// </summary>
    public sealed class PlatformCertificateAuthorityInfoAccess : Asn1Encodable
    {
        /// <summary>
        /// access method oids
        /// </summary>
        public string AccessMethod { get; init; }

        /// <summary>
        /// access location can be one of GeneralName (URI, DN, rfc822 name, dns name, ip address or other name)
        /// </summary>
        public string AccessLocation { get; init; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="accessMethod"></param>
        /// <param name="accessLocation"></param>
        public PlatformCertificateAuthorityInfoAccess(string accessMethod, string accessLocation)
        {
            AccessMethod = accessMethod;
            AccessLocation = accessLocation;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="accessDescription"></param>
        public PlatformCertificateAuthorityInfoAccess(AccessDescription accessDescription)
        {
            // Stores only the OID text of the access method, so the decoded form keeps the dotted
            // identifier rather than the OID object.
            AccessMethod = accessDescription.AccessMethod.Id;
            // Keeps only the name value as text; which GeneralName choice it came from is not
            // kept, so it cannot be rebuilt from this object.
            AccessLocation = accessDescription.AccessLocation.Name.ToString() ?? string.Empty;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Encodes both fields as UTF8 strings in a plain sequence, not as an
            // AccessDescription, so the output does not round-trip through the library's
            // AccessDescription parser.
            return new DerSequence(
                new DerUtf8String(AccessMethod),
                new DerUtf8String(AccessLocation)
                );
        }
    }
}
