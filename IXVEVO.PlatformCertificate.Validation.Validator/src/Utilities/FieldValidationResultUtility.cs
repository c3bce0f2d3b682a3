/*
 * Judges a set of field comparison results: validity needs a non-empty set with no unequal field,
 * and a mismatch check looks for unequal fields of one severity.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Utilities
{
    public static class FieldValidationResultUtility
    {
        public static bool IsValidFields(ICollection<FieldValidationResult> fieldValidationResults)
        {   
            // An empty collection counts as invalid, not vacuously valid.
            if (fieldValidationResults.Count > 0)
            {
                return !fieldValidationResults.Any(x => x.IsEqual == false);                
            }
            return false;
        }

        public static bool HasMismatches(this ICollection<FieldValidationResult> fieldValidationResults, string severity)
        {
            // An empty collection also reports mismatches, so having no results fails both checks;
            // the severity match uses ordinal, case-sensitive string equality.
            return fieldValidationResults.Count == 0 || fieldValidationResults.Any(x => x.Severity.Equals(severity) && x.IsEqual==false);
        }

    }
}
