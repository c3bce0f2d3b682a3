/*
 * Holds the platform attribute field results and derives a critical and a warning flag from them
 * in the constructor, so the flags never change afterwards. Equals and GetHashCode use the same
 * parts: the type, both flags and the field results in order.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    /// <summary>
    /// Results for the platform attribute fields, with flags derived once at construction.
    /// </summary>
    public class PlatformAttributesValidationResult
    {
        /// <summary>
        /// The type is fixed, so it is the same for every instance and never tells two instances
        /// apart.
        /// </summary>
        public string Type { get; } = "Platform Attributes";
        public bool HasCriticalMismatches { get; }
        public bool HasWarningMismatches { get; }
        /// <summary>
        /// When null was passed this holds an empty array, and calling Add on it throws
        /// NotSupportedException.
        /// </summary>
        public ICollection<FieldValidationResult> AttributeFieldsValidationResults { get; }

        public PlatformAttributesValidationResult(ICollection<FieldValidationResult>? attributeFieldsValidationResults = null)
        {
            // A null list becomes empty, so both flags are false.
            AttributeFieldsValidationResults = attributeFieldsValidationResults ?? Array.Empty<FieldValidationResult>();
            HasCriticalMismatches = AttributeFieldsValidationResults.HasMismatches("Error");
            // An empty list leaves the warning flag false without calling HasMismatches.
            HasWarningMismatches = AttributeFieldsValidationResults.Count != 0 && AttributeFieldsValidationResults.HasMismatches("Warning");
        }

        public override bool Equals(object? obj)
        {
            // Order counts: the same fields listed in a different order are not equal.
            return obj is PlatformAttributesValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   AttributeFieldsValidationResults.SequenceEqual(other.AttributeFieldsValidationResults);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            // The collection is hashed by its contents, in order, to match Equals.
            EnumerableUtility.AddSequence(ref hash, AttributeFieldsValidationResults);

            return hash.ToHashCode();
        }
    }
}
