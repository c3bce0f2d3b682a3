/*
 * Records the field-by-field comparison for one hardware component. Its critical and warning flags
 * are derived once at construction from the field results, so they stay consistent with the list
 * they came from.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class ComponentValidationResult
    {
        public string Type { get;}
        public bool HasCriticalMismatches {get;}
        public bool HasWarningMismatches {get;}
        public ICollection<FieldValidationResult> FieldValidationResults { get; }

        /// <summary>
        /// A null field list becomes an empty array. On an empty list the warning flag is false
        /// without calling HasMismatches.
        /// </summary>
        public ComponentValidationResult(
            string type,
            ICollection<FieldValidationResult>?  fieldValidationResults = null)
        {
            // Type must be non-null, because Equals calls Type.Equals on it.
            Type = type;
            FieldValidationResults = fieldValidationResults ?? Array.Empty<FieldValidationResult>();
            HasCriticalMismatches = FieldValidationResults.HasMismatches("Error");
            HasWarningMismatches = FieldValidationResults.Count != 0 && FieldValidationResults.HasMismatches("Warning");
        }

        /// <summary>
        /// Type is compared ordinally and the field lists element by element through SequenceEqual.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is ComponentValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   FieldValidationResults.SequenceEqual(other.FieldValidationResults);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            // Hashed element by element, in order, to match the sequence comparison in Equals.
            EnumerableUtility.AddSequence(ref hash, FieldValidationResults);

            return hash.ToHashCode();
        }
    }
}
