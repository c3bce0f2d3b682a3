/*
 * Reads key and value pairs from the printed form of an ASN.1 object. The text after the first
 * "[CONTEXT 2][" is cut at every comma and the pieces are taken two at a time, trimmed of
 * brackets, whitespace and zero-width spaces.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using Org.BouncyCastle.Asn1;
using Serilog;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    public static class PropertyUtility
    {
        public static ICollection<Properties> ExtractProperties(Asn1Encodable asn1Encodable)
        {
            var res = new Collection<Properties>();
            var asn1String = asn1Encodable.ToString();

            var charsToTrim = new char[] { '[', ']', ' ', '\t', '\n', '\u200B', '\u200B' };

            if (string.IsNullOrEmpty(asn1String))
            {
                Log.Warning("No data found when extracting properties.");
                return res;
            }

            var asn1component = new List<string>(StringUtility.Split(asn1String, "[CONTEXT 2]["));
            var asn1Properties = new List<string>(asn1component[1].Split(','));
            // Example: "[a, 1], [b, 2]]]" gives (a, 1) and (b, 2); an odd piece count gives the
            // last key an empty value, and a comma inside a value shifts every later pair.
            for (var i = 0; i < asn1Properties.Count; i += 2)
            {
                var key = asn1Properties[i].Trim(charsToTrim);
                var value = i + 1 < asn1Properties.Count ? asn1Properties[i + 1].Trim(charsToTrim) : string.Empty;
                res.Add(new Properties(key, value));
            }

            return res;
        }
    }
}
