using System.Collections.ObjectModel;
using IXVEVO.PlatformCertificate.Commons.Utilities;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData
{
    /// <summary>
    /// Describes the issuers of a platform certificate with its serial number.
    /// </summary>
    public class PlatformCertificateIssuerSerial : Asn1Encodable
    {
        /// <summary>
        /// Is a collection string of the issuers of the <see cref="PlatformCertificateIssuerSerial"/> class.
        /// </summary>
        public System.Collections.Generic.ICollection<string> Issuers { get; init; }

        /// <summary>
        /// Is a BigInteger serial number. It is only used to
        /// obtain user-friendly formated serial number: <see cref="CertificateSerialNumber"/>
        /// </summary>
        private readonly BigInteger _certificateSerialNumberBigInteger;

        /// <summary>
        /// Is the serial number of platform certificate, that uniquely identifies him. It can represent a hexadecimal.
        /// </summary>
        public string CertificateSerialNumber => System.BitConverter.ToString(_certificateSerialNumberBigInteger.ToByteArray()).Replace("-", ":");

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateIssuerSerial"/> class.
        /// </summary>
        /// <param name="issuers">String collection with the issuers of the <see cref="PlatformCertificateIssuerSerial"/> class.</param>
        /// <param name="certificateSerialNumber">Uint with the serial number of the Platform Certificate.</param>
        public PlatformCertificateIssuerSerial(
            System.Collections.Generic.ICollection<string> issuers = null,
            uint certificateSerialNumber = 0u)
        {
            // Null issuers become an empty array. The uint goes through hex text into a
            // BigInteger, so it is always non-negative; for example, 255 becomes "FF" and then
            // 255.
            Issuers = issuers ?? System.Array.Empty<string>();
            _certificateSerialNumberBigInteger = new BigInteger(certificateSerialNumber.ToString("X"), 16);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateIssuerSerial"/> class.
        /// </summary>
        /// <param name="issuers">String collection with the issuers of the <see cref="PlatformCertificateIssuerSerial"/> class.</param>
        /// <param name="certificateSerialNumber">BigInteger with the serial number of the Platform Certificate.</param>
        public PlatformCertificateIssuerSerial(
            System.Collections.Generic.ICollection<string> issuers,
            BigInteger certificateSerialNumber)
        {
            Issuers = issuers ?? System.Array.Empty<string>();
            // The BigInteger is stored as given, so negative serials are kept as they are.
            _certificateSerialNumberBigInteger = certificateSerialNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateIssuerSerial"/> class.
        /// </summary>
        /// <param name="issuer">AttributeCertificateIssuer where the class attributes will be extracted.</param>
        /// <param name="certificateSerialNumber">Uint with the serial number of the Platform Certificate.</param>
        public PlatformCertificateIssuerSerial(
            AttributeCertificateIssuer issuer,
            uint certificateSerialNumber)
        {
            Collection<string> issuers = new();
            foreach (X509Name issuerName in issuer.GetPrincipals())
            {
                issuers.Add(issuerName.ToString());
            }
            // A uint written as hex is never negative, so the BigInteger built from it is
            // non-negative.
            Issuers = issuers;
            _certificateSerialNumberBigInteger = new BigInteger(certificateSerialNumber.ToString("X"), 16);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateIssuerSerial"/> class.
        /// </summary>
        /// <param name="issuer">AttributeCertificateIssuer where the class attributes will be extracted.</param>
        /// <param name="certificateSerialNumber">BigInteger with the serial number of the Platform Certificate.</param>
        public PlatformCertificateIssuerSerial(
            AttributeCertificateIssuer issuer,
            BigInteger certificateSerialNumber)
        {
            // Issuer principals are converted to strings in enumeration order.
            Collection<string> issuers = new();
            foreach (X509Name issuerName in issuer.GetPrincipals())
            {
                issuers.Add(issuerName.ToString());
            }
            
            Issuers = issuers;
            _certificateSerialNumberBigInteger = certificateSerialNumber;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            Asn1EncodableVector derSeq = new Asn1EncodableVector();
            // The serial comes first and the issuers second, the reverse of the holder's layout.
            derSeq.Add(new DerInteger(_certificateSerialNumberBigInteger));
            derSeq.Add(BouncyCastleExtension.StringToDerSequence(Issuers));
            return new DerSequence(derSeq);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Uses colon-separated hex with a possible leading 00 sign byte. For example, 128
            // gives "00:80".
            return CertificateSerialNumber;
        }
    }
}
