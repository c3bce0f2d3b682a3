using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Commons.Models.GeneralData.Extensions;
using IXVEVO.PlatformCertificate.Commons.Utilities;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData
{
    /// <summary>
    /// Holds the authority info access, authority key identifier, certificate policies and CRL
    /// distribution point extensions.
    /// </summary>
    public class PlatformCertificateExtensions : Asn1Encodable
    {
        /// <summary>
        /// Is an <see cref="PlatformCertificateAuthorityInfoAccess"/> object collection which contains authority info access of the platform attestation root ca.
        /// </summary>
        public ICollection<PlatformCertificateAuthorityInfoAccess> PlatformCertificateAuthorityInfoAccess { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateAuthorityKeyIdentifier"/> object which contains the authority key identifier of the issuer of the certificate.
        /// </summary>
        public PlatformCertificateAuthorityKeyIdentifier PlatformCertificateAuthorityKeyIdentifier { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificatePolicies"/> object collection which contains certificate policies for a platform attestation certificate.
        /// </summary>
        public ICollection<PlatformCertificatePolicies> PlatformCertificatePolicies { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateCrlDistributionPoint"/> object which contains CRL Distribution Points providing endpoints for a platform attestation certificate.
        /// </summary>
        public PlatformCertificateCrlDistributionPoint PlatformCertificateCrlDistributionPoint { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateExtensions"/> class.
        /// </summary>
        /// <param name="platformCertificateAuthorityInfoAccess"><see cref="PlatformCertificateAuthorityInfoAccess"/> object collection which contains authority info access of the platform attestation root ca.</param>
        /// <param name="platformCertificateAuthorityKeyIdentifier"><see cref="PlatformCertificateAuthorityKeyIdentifier"/> object which contains the authority key identifier of the issuer of the certificate.</param>
        /// <param name="platformCertificatePolicies"><see cref="PlatformCertificatePolicies"/> object collection which contains certificate policies for a platform attestation certificate.</param>
        /// <param name="platformCertificateCrlDistributionPoint"><see cref="PlatformCertificateCrlDistributionPoint"/> object which contains CRL Distribution Points providing endpoints for a platform attestation certificate.</param>
        public PlatformCertificateExtensions(
            ICollection<PlatformCertificateAuthorityInfoAccess> platformCertificateAuthorityInfoAccess,
            PlatformCertificateAuthorityKeyIdentifier platformCertificateAuthorityKeyIdentifier,
            ICollection<PlatformCertificatePolicies> platformCertificatePolicies,
            PlatformCertificateCrlDistributionPoint platformCertificateCrlDistributionPoint
            )
        {
            // Values are stored as given; null collections are allowed and ToAsn1Object skips
            // them.
            PlatformCertificateAuthorityInfoAccess = platformCertificateAuthorityInfoAccess;
            PlatformCertificateAuthorityKeyIdentifier = platformCertificateAuthorityKeyIdentifier;
            PlatformCertificatePolicies = platformCertificatePolicies;
            PlatformCertificateCrlDistributionPoint = platformCertificateCrlDistributionPoint;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateExtensions"/> class.
        /// Recovers the gets extensions information from a X509V2AttributeCertificate that follows TCG and X509 Spec.
        /// </summary>
        /// <param name="certificate">The X509V2AttributeCertificate that follows TCG and X509 Spec from where read the gets extensions information.</param>
        public PlatformCertificateExtensions(X509V2AttributeCertificate certificate)
        {
            // ********************************************* PlatformCertificateAuthorityInfoAccess *********************************************
            
            PlatformCertificateAuthorityInfoAccess = new List<PlatformCertificateAuthorityInfoAccess>();
            // A missing or unreadable extension comes back as an empty sequence, which gives an
            // empty list here.
            Asn1Object id_pkix_authorityInfoAccess = BouncyCastleExtension.GetExtensionAsn1Object(certificate, "1.3.6.1.5.5.7.1.1"); // Id_pkix_authorityInfoAccess
            // Every access description is kept, in certificate order.
            var accessDescriptions = Asn1Sequence.GetInstance(id_pkix_authorityInfoAccess).Cast<Asn1Encodable>().Select(AccessDescription.GetInstance);
            foreach (AccessDescription accessDescri in accessDescriptions)
            {
                PlatformCertificateAuthorityInfoAccess.Add(new PlatformCertificateAuthorityInfoAccess(accessDescri));
            }

            // ********************************************* PlatformCertificateAuthorityKeyIdentifier *********************************************
            
            Asn1Object id_ce_authorityKeyIdentifier = BouncyCastleExtension.GetExtensionAsn1Object(certificate, OidUtility.AuthorityKeyIdentifierId); // Id_ce_authorityKeyIdentifier
            // Without the extension, the identifier is built from an empty sequence.
            PlatformCertificateAuthorityKeyIdentifier = new PlatformCertificateAuthorityKeyIdentifier(AuthorityKeyIdentifier.GetInstance(id_ce_authorityKeyIdentifier));
            
            // ********************************************* PlatformCertificatePolicies *********************************************
            
            PlatformCertificatePolicies = new List<PlatformCertificatePolicies>();
            // Every policy entry is kept, in certificate order.
            Asn1Object id_ce_certificatePolicies = BouncyCastleExtension.GetExtensionAsn1Object(certificate, "2.5.29.32"); // Id_ce_certificatePolicies
            PolicyInformation[] policyInformations = CertificatePolicies.GetInstance(id_ce_certificatePolicies).GetPolicyInformation();
            foreach (var policyInformation in policyInformations)
            {
                PlatformCertificatePolicies.Add(new PlatformCertificatePolicies(policyInformation));
            }

            // ********************************************* PlatformCertificateCrlDistributionPoint *********************************************
            
            Asn1Object id_ce_cRLDistributionPoints = BouncyCastleExtension.GetExtensionAsn1Object(certificate, OidUtility.CrlDistributionPointsId); // Id_ce_cRLDistributionPoints
            // Only the first distribution point is kept, and any others are dropped.
            DistributionPoint distributionPoints;
            try
            {
                // Tried first as a CRLDistributionPoints sequence; an empty list makes [0] throw,
                // which leads to the fallback.
                distributionPoints = CrlDistPoint.GetInstance(id_ce_cRLDistributionPoints).GetDistributionPoints()[0];
            }
            catch
            {
                // Fallback: the value is read as a single DistributionPoint instead.
                distributionPoints = DistributionPoint.GetInstance(id_ce_cRLDistributionPoints);
            }
            // This object is always created, whatever the parse returned.
            PlatformCertificateCrlDistributionPoint = new PlatformCertificateCrlDistributionPoint(distributionPoints);
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // All extension items go flat into one sequence, with no wrapper per kind, so each
            // item's role can only be told by its position and type.
            Asn1EncodableVector vector = new Asn1EncodableVector();

            if (PlatformCertificateAuthorityInfoAccess != null)
            {
                foreach (PlatformCertificateAuthorityInfoAccess paa in PlatformCertificateAuthorityInfoAccess)
                {
                    vector.Add(paa.ToAsn1Object());
                }
            }

            if (PlatformCertificateAuthorityKeyIdentifier != null)
                vector.Add(PlatformCertificateAuthorityKeyIdentifier.ToAsn1Object());

            if (PlatformCertificatePolicies != null)
            {
                foreach (PlatformCertificatePolicies pcp in PlatformCertificatePolicies)
                {
                    vector.Add(pcp.ToAsn1Object());
                }
            }

            if (PlatformCertificateCrlDistributionPoint != null)
                vector.Add(PlatformCertificateCrlDistributionPoint.ToAsn1Object());

            return new DerSequence(vector);
        }
    }
}
