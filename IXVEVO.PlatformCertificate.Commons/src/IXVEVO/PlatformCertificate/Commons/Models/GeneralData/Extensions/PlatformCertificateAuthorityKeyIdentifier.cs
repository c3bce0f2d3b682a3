/*
 * Holds an authority key identifier as plain strings and re-encodes it as a DER sequence. The
 * values come either straight from the caller or from a BouncyCastle AuthorityKeyIdentifier. In
 * that case the key bytes, issuer names and serial number are each turned into text, and absent
 * parts become empty values. ToAsn1Object then writes those strings back out in a fixed order.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using IXVEVO.PlatformCertificate.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Commons.Models.GeneralData.Extensions
{
    /// <summary>
    /// Authority Key Identifier
    /// https://www.ietf.org/rfc/rfc3280.txt
    /// </summary>
    public class PlatformCertificateAuthorityKeyIdentifier : Asn1Encodable
    {
        /// <summary>
        /// The keyIdentifier field of the authorityKeyIdentifier and subjectKeyIdentifier
        /// </summary>
        public string KeyIdentifier { get; init; }

        /// <summary>
        /// The issuer field of the authorityKeyIdentifier extension
        /// </summary>
        public ICollection<string> AuthorityCertIssuer { get; init; }

        /// <summary>
        /// Gets the certificate serial number
        /// </summary>
        public string AuthorityCertSerialNumber { get; init; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="keyIdentifier"></param>
        /// <param name="authorityCertIssuer"></param>
        /// <param name="authorityCertSerialNumber"></param>
        public PlatformCertificateAuthorityKeyIdentifier(string keyIdentifier, List<string> authorityCertIssuer, string authorityCertSerialNumber)
        {
            // The issuer list is stored by reference, so later changes the caller makes to it show
            // through AuthorityCertIssuer.
            KeyIdentifier = keyIdentifier;
            AuthorityCertIssuer = authorityCertIssuer;
            AuthorityCertSerialNumber = authorityCertSerialNumber;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="authorityKeyIdentifier"></param>
        public PlatformCertificateAuthorityKeyIdentifier(AuthorityKeyIdentifier authorityKeyIdentifier)
        {
            List<string> authorityCertIssuer = new();
            // With no issuer part the list stays empty rather than null, so AuthorityCertIssuer is
            // never null on this path.
            if (authorityKeyIdentifier.AuthorityCertIssuer != null)
            {
                foreach (GeneralName generalName in authorityKeyIdentifier.AuthorityCertIssuer.GetNames())
                {
                    // Names whose text form is null are skipped, so the list can hold fewer
                    // entries than the issuer has names.
                    string? issuerName = generalName.Name.ToString();
                    if (issuerName != null)
                    {
                        authorityCertIssuer.Add(issuerName);
                    }
                }
            }

            // A missing serial number becomes an empty string instead of null.
            string authorityCertSerialNumber = authorityKeyIdentifier.AuthorityCertSerialNumber?.ToString() ?? string.Empty;
            // BitConverter gives upper-case hex pairs joined by hyphens, so bytes 0x1A, 0x2B
            // become "1A-2B". A missing key identifier becomes an empty string.
            string keyIdentifier = BitConverter.ToString(authorityKeyIdentifier.GetKeyIdentifier() ?? Array.Empty<byte>());
            
            KeyIdentifier = keyIdentifier;
            AuthorityCertIssuer = authorityCertIssuer;
            AuthorityCertSerialNumber = authorityCertSerialNumber;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            // The element order is key identifier, serial number, then issuers, which differs from
            // the constructor's parameter order; anything reading this sequence has to follow it.
            return new DerSequence(
                new DerUtf8String(KeyIdentifier),
                new DerUtf8String(AuthorityCertSerialNumber),
                BouncyCastleExtension.StringToDerSequence(AuthorityCertIssuer)
                );
        }
    }
}
