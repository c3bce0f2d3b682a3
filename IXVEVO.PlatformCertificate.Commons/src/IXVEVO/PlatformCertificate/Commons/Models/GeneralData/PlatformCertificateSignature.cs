using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData
{
    /// <summary>
    /// Provides information about the signature of a platform certificate.
    /// </summary>
    public class PlatformCertificateSignature : Asn1Encodable
    {
        /// <summary>
        /// String of the platform's signed value algorithm.
        /// </summary>
        public string SignatureAlgorithm { get; init; }

        /// <summary>
        /// String of the platform's signed value.
        /// </summary>
        public string Signature { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateSignature"/> class.
        /// </summary>
        /// <param name="signatureAlgorithm">String of the platform's signed value algorithm.</param>
        /// <param name="signature">String of the platform's signed value.</param>
        public PlatformCertificateSignature(
            string signatureAlgorithm,
            string signature)
        {
            // Both strings are stored as given, without any check against the algorithm table.
            SignatureAlgorithm = signatureAlgorithm;
            Signature = signature;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateSignature"/> class.
        /// </summary>
        /// <param name="signatureAlgorithmId">String of the platform's signed value algorithm ID.</param>
        /// <param name="signature">Byte array of the platform's signed value.</param>
        public PlatformCertificateSignature(
            string signatureAlgorithmId,
            byte[] signature)
        {
            // The dictionary indexer throws KeyNotFoundException for an OID that is not listed.
            SignatureAlgorithm = SignatureAlgorithms.SignatureAlgorithmsDict[signatureAlgorithmId];
            // Signature bytes become dash-separated hex, for example { 0x0A, 0xFF } gives "0A-FF".
            Signature = System.BitConverter.ToString(signature);
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // Encodes the algorithm name and the hex text, not the OID or the raw signature bytes.
            return new DerSequence(
                new DerUtf8String(SignatureAlgorithm),
                new DerUtf8String(Signature)
                );
        }
    }
}
