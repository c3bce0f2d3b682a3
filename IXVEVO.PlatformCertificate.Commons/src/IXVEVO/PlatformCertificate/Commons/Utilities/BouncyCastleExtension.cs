using System.Collections.Generic;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace IXVEVO.PlatformCertificate.Commons.Utilities
{
    /// <summary>
    /// BouncyCastle Class Extensions.
    /// </summary>
    public static class BouncyCastleExtension
    {
        /// <summary>
        /// Parses a value of oid and returns the corresponding object.
        /// </summary>
        /// <param name="oid">The oid to parse.</param>
        /// <param name="certificate">The certificate where to search for data of oid</param>
        /// <returns>An .NET object of data type present in oid. If oid is empty or invalid, it returns an empty sequence.</returns>
        public static Asn1Object GetExtensionAsn1Object(X509V2AttributeCertificate certificate, string oid)
        {
            // If the extension is missing, GetOctets is skipped and the stream gets null; any
            // exception from parsing is swallowed below.
            try
            {
                Asn1OctetString derOctet = certificate.GetExtensionValue(new DerObjectIdentifier(oid));
                Asn1InputStream asnInputStream = new Asn1InputStream(derOctet?.GetOctets());
                return asnInputStream.ReadObject();
            }
            catch
            {
                // An empty sequence is returned instead of throwing, so callers that pass it to a
                // GetInstance method get an empty structure rather than a missing value.
                return new DerSequence();
            }
        }

        // ******** CONVERSION UTILITIES ********

        /// <summary>
        /// Converts a string collection to a DER sequence.
        /// </summary>
        /// <param name="strings">The string collection to convert.</param>
        /// <returns>A DER sequence of strings.</returns>
        public static DerSequence StringToDerSequence (ICollection<string> strings)
        {
            // Element order follows the enumeration order of the collection, so the encoding is
            // only stable if the collection's order is.
            Asn1EncodableVector vector = new Asn1EncodableVector();

            foreach (string element in strings)
            {
                // Each string is encoded as a UTF8String; an empty collection gives an empty
                // sequence.
                vector.Add(new DerUtf8String(element));
            }

            return new DerSequence(vector);
        }
    }
}
