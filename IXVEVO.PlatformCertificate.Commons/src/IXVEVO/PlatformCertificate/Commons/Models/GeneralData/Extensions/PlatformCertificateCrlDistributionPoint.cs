using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData.Extensions
{
    /// <summary>
    /// CRL Distribution Points
    /// https://www.ietf.org/rfc/rfc3280.txt
    /// </summary>
    public class PlatformCertificateCrlDistributionPoint : Asn1Encodable
    {
        /// <summary>
        /// The value of the distributionPoint DistributionPoint
        /// </summary>
        public string? DistributionPoint { get; init; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="distributionPoint"></param>
        public PlatformCertificateCrlDistributionPoint(string distributionPoint)
        {
            // Stored as given; the property allows null even though this parameter does not.
            DistributionPoint = distributionPoint;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="distributionPoint">Its full name's URIs are kept, joined by ", "; none gives an empty string.</param>
        public PlatformCertificateCrlDistributionPoint(DistributionPoint distributionPoint)
        {
            var name = distributionPoint.DistributionPointName;
            var names = name?.Type == DistributionPointName.FullName ? GeneralNames.GetInstance(name.Name).GetNames() : System.Array.Empty<GeneralName>();
            DistributionPoint = string.Join(", ", names
                .Where(generalName => generalName.TagNo == GeneralName.UniformResourceIdentifier)
                .Select(generalName => DerIA5String.GetInstance(generalName.Name).GetString()));
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Encodes just the text of the distribution point as a UTF8 string, not a
            // DistributionPoint structure.
            return new DerUtf8String(DistributionPoint);
        }
    }
}
