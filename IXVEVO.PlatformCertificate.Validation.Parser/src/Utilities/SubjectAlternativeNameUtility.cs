/*
 * Builds an OID-to-text map from the printed form of an ASN.1 object by cutting strings. The text
 * after the first "[[CONTEXT 4][" loses its last two characters and is split into entries at
 * "]],". Each entry loses its first two characters and is split at its first comma into OID and
 * value.
 */
using Org.BouncyCastle.Asn1;
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    public static class SubjectAlternativeNameUtility
    {
        public static Dictionary<DerObjectIdentifier, string> ExtractData(Asn1Object input)
        {
            var parsedData = new Dictionary<DerObjectIdentifier, string>();
            var asn1 = input.ToString();
            var parts = new List<string>(StringUtility.Split(asn1, "[[CONTEXT 4]["));
            var contentParts = parts[1];
            var asn1Contents = new List<string>(StringUtility.Split(contentParts.Substring(0, contentParts.Length - 2), "]],"));

            for (int i = 0; i < asn1Contents.Count; i++)
            {
                var asn1Subparts = asn1Contents[i].Trim().Remove(0, 2).Split(new char[] { ',' }, 2);
                var asn1OidKey = asn1Subparts[0].Trim();
                var asn1Value = asn1Subparts[1].Trim();
                // The last entry still ends with two closing characters that the split did not
                // remove, so they are cut from its value.
                if (i == asn1Contents.Count - 1)
                {
                    contentParts = asn1Value;
                    asn1Value = contentParts.Substring(0, contentParts.Length - 2);
                }

                // Add throws on a repeated OID, and DerObjectIdentifier throws when the key is not
                // a valid OID string.
                parsedData.Add(new DerObjectIdentifier(asn1OidKey), asn1Value);
            }

            return parsedData;
        }
    }
}
