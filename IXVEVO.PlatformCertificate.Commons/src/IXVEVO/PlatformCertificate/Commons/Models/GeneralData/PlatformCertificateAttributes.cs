using System.Linq;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData
{
    /// <summary>
    /// Holds the three TCG attributes that this code reads from a platform certificate.
    /// </summary>
    public class PlatformCertificateAttributes : Asn1Encodable
    {
        /// <summary>
        /// Is an <see cref="TcgCredentialTypeAttribute"/> object which contains information about the type of platform certificate (Platform or Delta Platform).
        /// </summary>
        public TcgCredentialTypeAttribute TcgCredentialTypeAttribute { get; init; }

        /// <summary>
        /// Is an <see cref="TbbSecurityAssertionsAttribute"/> object which contains security and compliance regimes and flag attribute where the holder TPM can be Baseboard TPM but is not.
        /// </summary>
        public TbbSecurityAssertionsAttribute TbbSecurityAssertionsAttribute { get; init; }

        /// <summary>
        /// Is an <see cref="TcgPlatformSpecificationAttribute"/> object which holds information about the specification versions.
        /// </summary>
        public TcgPlatformSpecificationAttribute TcgPlatformSpecificationAttribute { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateAttributes"/> class.
        /// </summary>
        /// <param name="tcgCredentialTypeAttribute">TcgCredentialType attribute, it considers the type of platform certificate (Platform or Delta Platform).</param>
        /// <param name="tbbSecurityAssertionsAttribute">TbbSecurityAssertions attribute, it considers security and compliance regimes.</param>
        /// <param name="tcgPlatformSpecificationAttribute">TcgPlatformSpecification attribute, it considers specification versions.</param>
        public PlatformCertificateAttributes(
            TcgCredentialTypeAttribute tcgCredentialTypeAttribute = null,
            TbbSecurityAssertionsAttribute tbbSecurityAssertionsAttribute = null,
            TcgPlatformSpecificationAttribute tcgPlatformSpecificationAttribute = null
            )
        {
            TcgCredentialTypeAttribute = tcgCredentialTypeAttribute;
            TbbSecurityAssertionsAttribute = tbbSecurityAssertionsAttribute;
            TcgPlatformSpecificationAttribute = tcgPlatformSpecificationAttribute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateAttributes"/> class.
        /// Recovers the attributes information from a X509Attribute collection that follows TCG and X509 Spec.
        /// </summary>
        /// <param name="x509Attributes">A X509Attribute collection that follows TCG and X509 Spec from where read the attributes information.</param>
        public PlatformCertificateAttributes(X509Attribute[] x509Attributes)
        {
            // Each attribute is matched by ordinal OID comparison and only the first match is
            // used; First throws if the attribute is absent.
            TcgCredentialTypeAttribute = new TcgCredentialTypeAttribute(x509Attributes.First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtTcgCredentialType.Id, System.StringComparison.Ordinal)));
            TbbSecurityAssertionsAttribute = new TbbSecurityAssertionsAttribute(x509Attributes.First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtTbbSecurityAssertions.Id, System.StringComparison.Ordinal)));
            TcgPlatformSpecificationAttribute = new TcgPlatformSpecificationAttribute(x509Attributes.First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtTcgPlatformSpecification.Id, System.StringComparison.Ordinal)));
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Encoding order is credential type, security assertions, platform specification; null
            // attributes are skipped.
            Asn1EncodableVector vector = new Asn1EncodableVector();

            if (TcgCredentialTypeAttribute != null)
                vector.Add(TcgCredentialTypeAttribute.ToAsn1Object());

            if (TbbSecurityAssertionsAttribute != null)
                vector.Add(TbbSecurityAssertionsAttribute.ToAsn1Object());

            if (TcgPlatformSpecificationAttribute != null)
                vector.Add(TcgPlatformSpecificationAttribute.ToAsn1Object());

            return new DerSequence(vector);
        }
    }
}
