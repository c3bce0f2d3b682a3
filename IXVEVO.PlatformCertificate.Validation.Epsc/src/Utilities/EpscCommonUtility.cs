using System;
using System.Collections.Generic;
using Org.BouncyCastle.X509;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using Serilog;
using IXVEVO.PlatformCertificate.Commons.Models.GeneralData;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    /// <summary>
    /// Provides general-purpose helper methods for EpSC bootlog evidence.
    /// </summary>
    public static class EpscCommonUtility
    {
        /// <summary>
        /// Converts a ParsedEpscBootlogEvidence model to an EpscBootlogEvidenceView model.
        /// </summary>
        /// <param name="parsedEvidence">The parsed EpSC evidence to convert.</param>
        /// <returns>The converted view model.</returns>
        public static EpscBootlogEvidenceView FromParsedEvidence(ParsedEpscBootlogEvidence parsedEvidence)
        {
            // This copies references, not contents, so the view shares its arrays and ECR objects
            // with the parsed evidence.
            return new EpscBootlogEvidenceView
            {
                Version = parsedEvidence.Version,
                Nonce = parsedEvidence.Nonce,
                RawData = parsedEvidence.RawData,
                Ecr0 = parsedEvidence.Ecr0,
                Ecr1 = parsedEvidence.Ecr1,
                AttestationCertDigest = parsedEvidence.AttestationCertDigest,
                Uuid = parsedEvidence.Uuid,
                Signature = parsedEvidence.Signature,
                SignedData = parsedEvidence.SignedData
            };
        }

        /// <summary>
        /// Converts bytes to uppercase hex string.
        /// </summary>
        /// <param name="bytes">The bytes to convert.</param>
        /// <returns>The uppercase hex string.</returns>
        internal static string ToHex(byte[] bytes) => bytes?.ToHexString() ?? string.Empty;

        /// <summary>
        /// Computes SHA384 hash and returns as uppercase hex string.
        /// </summary>
        internal static string ComputeSha384HashString(byte[] data)
        {
            var hash = ComputeSha384Hash(data);
            return ComputeSha384HashStringFromHash(hash);

        }

        /// <summary>
        /// Converts an already computed hash to an uppercase hex string.
        /// </summary>
        internal static string ComputeSha384HashStringFromHash(byte[] data)
        {
            // This formats each byte as two lowercase hex digits and then uppercases the whole
            // string, so a 48-byte SHA-384 digest becomes 96 uppercase characters.
            var sb = new System.Text.StringBuilder();
            foreach (byte b in data)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString().ToUpperInvariant();

        }

        internal static List<string> GetIssuers(X509V2AttributeCertificate certificate)
        {
            // IntValue keeps only the low 32 bits of the serial number, so a larger serial number
            // is reduced before it is cast to uint.
            var issuers = new PlatformCertificateIssuerSerial(certificate.Issuer, (uint)certificate.SerialNumber.IntValue).Issuers;
            // The issuer names are copied into a new list, so callers cannot change the source
            // collection.
            var converted = new List<string>(issuers.Count);
            converted.AddRange(issuers);
            return converted;

        }

        internal static byte[] ComputeSha384Hash(byte[] data)
        {
            using (var sha384 = SHA384.Create())
            {
                return sha384.ComputeHash(data);
            }
        }
    }
}
