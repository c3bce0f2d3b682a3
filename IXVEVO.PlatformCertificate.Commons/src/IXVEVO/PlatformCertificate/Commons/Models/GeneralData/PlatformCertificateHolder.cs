using System.Collections.ObjectModel;
using IXVEVO.PlatformCertificate.Commons.Utilities;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData
{
    /// <summary>
    /// Describes the component platform certificate.
    /// </summary>
    public class PlatformCertificateHolder : Asn1Encodable
    {
        /// <summary>
        /// Is a string with the serial number of the <see cref="PlatformCertificateHolder"/> class.
        /// </summary>
        public string HolderSerialNumber { get; init; }

        /// <summary>
        /// Is a collection string of the issuers of the <see cref="PlatformCertificateHolder"/> class.
        /// </summary>
        public System.Collections.Generic.ICollection<string> HolderIssuers { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateHolder"/> class.
        /// </summary>
        /// <param name="holderSerialNumber">String with the serial number of the <see cref="PlatformCertificateHolder"/> class.</param>
        /// <param name="holderIssuers">String collection with the issuers of the <see cref="PlatformCertificateHolder"/> class.</param>
        public PlatformCertificateHolder(
            string holderSerialNumber = null,
            System.Collections.Generic.ICollection<string> holderIssuers = null)
        {
            // Nulls become an empty string and an empty array, so ToAsn1Object never receives
            // null.
            HolderSerialNumber = holderSerialNumber ?? string.Empty;
            HolderIssuers = holderIssuers ?? System.Array.Empty<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateHolder"/> class with an AttributeCertificateHolder of BouncyCastle.
        /// </summary>
        /// <param name="holder">AttributeCertificateHolder where the class attributes will be extracted.</param>
        public PlatformCertificateHolder(AttributeCertificateHolder holder)
        {
            // The serial is formatted as dash-separated hex of the two's-complement bytes. For
            // example, 255 gives "00-FF", because of the sign byte.
            string serialNumber = System.BitConverter.ToString(holder.SerialNumber.ToByteArray());
            Collection<string> issuers = new();
            // Issuer names are kept in the order the holder returns them.
            foreach (X509Name principal in holder.GetIssuer())
            {
                issuers.Add(principal.ToString());
            }

            HolderSerialNumber = serialNumber;
            HolderIssuers = issuers;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Always two elements: the serial as a UTF8String, then the sequence of issuers.
            return new DerSequence(
                new DerUtf8String(HolderSerialNumber),
                BouncyCastleExtension.StringToDerSequence(HolderIssuers)
                );
        }
    }
}
