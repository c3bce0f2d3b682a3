using System;
using System.Linq;
using IXVEVO.PlatformCertificate.Commons.Models.GeneralData;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models
{
    /// <summary>
    /// This class contains attributes that considers necessary to TCG Spec.
    /// </summary>
    public class PlatformCertificateGeneralData : Asn1Encodable
    {
        /// <summary>
        /// Is an <see cref="PlatformCertificateHolder"/> object that contains a descriptive summary of holder for an Attribute Certificate.
        /// The <see cref="PlatformCertificateHolder"/> structure also describes the set of attributes that apply to an entity's relationship with a particular attribute authority.
        /// </summary>
        public PlatformCertificateHolder PlatformCertificateHolder { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateIssuerSerial"/> object that contains a descriptive summary of a platform certificate issuer that is a part of Attribute Certificate.
        /// </summary>
        public PlatformCertificateIssuerSerial PlatformCertificateIssuerSerial { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateSignature"/> object that contains a digital signature for Attribute Certificate.
        /// </summary>
        public PlatformCertificateSignature PlatformCertificateSignature { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateAttributes"/> object which contains necessary attributes that considers necessary to TCG Spec.
        /// </summary>
        public PlatformCertificateAttributes PlatformCertificateAttributes { get; init; }

        /// <summary>
        /// Is an <see cref="PlatformCertificateExtensions"/> object which contains necessary attributes that considers necessary to TCG Spec.
        /// This property is optional. 
        /// </summary>
        public PlatformCertificateExtensions PlatformCertificateExtensions { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateGeneralData"/> class.
        /// </summary>
        /// <param name="platformCertificateHolder">First attribute summary holder for an Attribute Certificate. Allows a link between two entities.</param>
        /// <param name="platformCertificateIssuerSerial">Second attribute summary of a platform certificate issuer that is a part of Attribute Certificate.</param>
        /// <param name="platformCertificateSignature">Third attribute, it corresponds to a digital signature.</param>
        /// <param name="platformCertificateAttributes">Fourth attribute, it is a sequence of attributes that considers necessary to TCG Spec.</param>
        /// <param name="platformCertificateExtensions">Fifth attribute, it is a sequence of attributes that considers necessary to TCG Spec.</param>
        public PlatformCertificateGeneralData(
            PlatformCertificateHolder platformCertificateHolder = null,
            PlatformCertificateIssuerSerial platformCertificateIssuerSerial = null,
            PlatformCertificateSignature platformCertificateSignature = null,
            PlatformCertificateAttributes platformCertificateAttributes = null,
            PlatformCertificateExtensions platformCertificateExtensions = null
            )
        {
            // All parts are optional; ToAsn1Object skips null parts, so the encoded sequence can
            // have fewer than five elements.
            PlatformCertificateHolder = platformCertificateHolder;
            PlatformCertificateIssuerSerial = platformCertificateIssuerSerial;
            PlatformCertificateSignature = platformCertificateSignature;
            PlatformCertificateAttributes = platformCertificateAttributes;
            PlatformCertificateExtensions = platformCertificateExtensions;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateGeneralData"/> class.
        /// Recovers the information from a X509V2AttributeCertificate that follows TCG and X509 Spec.
        /// </summary>
        /// <param name="certificate">The X509V2AttributeCertificate that follows TCG and X509 Spec from where read the information.</param>
        public PlatformCertificateGeneralData(X509V2AttributeCertificate certificate)
        {
            // Reads the holder, issuer, serial, signature, attributes and extensions in turn; an
            // exception from any of these reads aborts the whole construction.
            PlatformCertificateHolder = new PlatformCertificateHolder(certificate.Holder);

            // Each issuer principal is reduced to its string form; the serial number is kept as a
            // BigInteger.
            var issuerStrings = certificate.Issuer.GetPrincipals().Select(p => p.ToString()).ToArray();
            PlatformCertificateIssuerSerial = new PlatformCertificateIssuerSerial(issuerStrings, certificate.SerialNumber);
            
            // Only the algorithm OID is passed on; the signature constructor maps it to a name and
            // throws if the OID is not in its table.
            PlatformCertificateSignature = new PlatformCertificateSignature(certificate.SignatureAlgorithm.Algorithm.Id, certificate.GetSignature());

            // Each of the three TCG attributes is required here; a missing one makes First throw.
            PlatformCertificateAttributes = new PlatformCertificateAttributes(certificate.GetAttributes());

            PlatformCertificateExtensions = new PlatformCertificateExtensions(certificate);
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Parts are added in a fixed order: holder, issuer and serial, signature, attributes,
            // extensions. Null parts are left out with no placeholder, so positions shift when one
            // is missing.
            Asn1EncodableVector vector = new Asn1EncodableVector();

            if (PlatformCertificateHolder != null)
                vector.Add(PlatformCertificateHolder.ToAsn1Object());

            if (PlatformCertificateIssuerSerial != null)
                vector.Add(PlatformCertificateIssuerSerial.ToAsn1Object());

            if (PlatformCertificateSignature != null)
                vector.Add(PlatformCertificateSignature.ToAsn1Object());

            if (PlatformCertificateAttributes != null)
                vector.Add(PlatformCertificateAttributes.ToAsn1Object());

            if (PlatformCertificateExtensions != null)
                vector.Add(PlatformCertificateExtensions.ToAsn1Object());

            return new DerSequence(vector);
        }
    }
}
