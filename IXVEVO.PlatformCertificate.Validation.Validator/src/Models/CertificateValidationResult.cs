/*
 * Holds the outcome of checking one certificate: a list of field comparisons plus an optional
 * revocation check. The critical and warning flags are derived once in the constructor from both.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class CertificateValidationResult
    {
        public string Type { get; }
        public bool HasCriticalMismatches { get; }
        public bool HasWarningMismatches { get; }
        public RevocationResult? RevocationResult { get; }
        public ICollection<FieldValidationResult> FieldValidationResults { get; }

        /// <summary>
        /// Type is stored as given and compared with Type.Equals in Equals, so it must not be null.
        /// A null field list becomes an empty array.
        /// </summary>
        public CertificateValidationResult(string type, ICollection<FieldValidationResult>? fieldValidationResults = null, RevocationResult? revocationResult = null)
        {
            Type = type;
            FieldValidationResults = fieldValidationResults ?? Array.Empty<FieldValidationResult>();
            RevocationResult = revocationResult;
            // A revocation result raises the critical flag only when it is present and did not
            // pass; a null RevocationResult means no revocation check and adds nothing.
            HasCriticalMismatches = FieldValidationResults.HasMismatches("Error") || (RevocationResult != null && !RevocationResult.Passed);
            // With no field results the warning flag is false without calling HasMismatches;
            // revocation never affects it.
            HasWarningMismatches = FieldValidationResults.Count != 0 && FieldValidationResults.HasMismatches("Warning");
        }

        public override bool Equals(object? obj)
        {
            return obj is CertificateValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   FieldValidationResults.SequenceEqual(other.FieldValidationResults) &&
                   Equals(RevocationResult, other.RevocationResult);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            // The field collection is hashed by its contents, in order.
            EnumerableUtility.AddSequence(ref hash, FieldValidationResults);
            hash.Add(RevocationResult);

            return hash.ToHashCode();
        }
    }
}
