/*
 * Groups the field results for a set of custom properties under the fixed label "Properties". The
 * critical and warning flags are derived once from those fields when constructed.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class HpCustomAttributesValidationResult
    {
        public string Type { get; } = "Properties";
        public bool HasCriticalMismatches { get; }
        public bool HasWarningMismatches { get; }
        public ICollection<FieldValidationResult> HPCustomAttributeFieldsValidationResults { get; }

        /// <summary>
        /// A null argument becomes an empty array, so the collection property is never null.
        /// </summary>
        public HpCustomAttributesValidationResult(ICollection<FieldValidationResult>? hpCustomAttributeFieldsValidationResults = null)
        {
            HPCustomAttributeFieldsValidationResults = hpCustomAttributeFieldsValidationResults ?? Array.Empty<FieldValidationResult>();
            HasCriticalMismatches = HPCustomAttributeFieldsValidationResults.HasMismatches("Error");
            // With an empty list the warning flag is false without consulting HasMismatches; the
            // critical flag is always computed from the list.
            HasWarningMismatches = HPCustomAttributeFieldsValidationResults.Count != 0 && HPCustomAttributeFieldsValidationResults.HasMismatches("Warning");
        }

        /// <summary>
        /// Compares Type, both flags and the field lists element by element through SequenceEqual,
        /// the same parts that GetHashCode mixes in.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is HpCustomAttributesValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   HPCustomAttributeFieldsValidationResults.SequenceEqual(other.HPCustomAttributeFieldsValidationResults);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            // The collection is hashed by its contents, in order, to match Equals.
            EnumerableUtility.AddSequence(ref hash, HPCustomAttributeFieldsValidationResults);

            return hash.ToHashCode();
        }
    }
}
