/*
 * Compares distinguished names as sets of fields: SplitDn cuts at commas and trims, and IsValidDn
 * accepts an actual name whose fields all appear in the expected one.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    using System.Collections.Generic;
    using System;
    using System.Linq;

    public static class DistinguishedNameUtility
    {
        public static List<string> SplitDn(string dn)
        {
            if (string.IsNullOrEmpty(dn))
            {
                return new List<string>();
            }
            // Every comma splits, so a value that holds a comma becomes two fields.
            var parts = new List<string>(dn.Split(','));
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i] = parts[i].Trim();
            }
            return parts;
        }

        public static bool IsValidDn(string expectedDn, string actualDn)
        {
            var expectedFields = SplitDn(expectedDn);
            var actualFields = SplitDn(actualDn);
            // Order and duplicates are ignored and matching is case-sensitive; an empty actual
            // name passes. Example: expected "CN=a, O=b" accepts actual "O=b" and rejects "OU=c".
            return !actualFields.Except(expectedFields).Any(); // "actual" cannot have anything more than "expected"
        }
    }
}
