/*
 * Combines the results for the three certificates of a chain (root CA, intermediate CA and
 * platform certificate) into one record. Its critical and warning flags are fixed at construction
 * from the three members, and an extra caller-supplied flag can only raise the warning state.
 */
using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class CertificateChainValidationResult
    {
        public string Type { get; } = "Certificate Chain";
        public bool HasCriticalMismatches { get; }
        public bool HasWarningMismatches { get; }
        public CertificateValidationResult RootCaValidationResult { get; }
        public CertificateValidationResult IcaValidationResult { get; }
        public CertificateValidationResult PlatformCertificateValidationResult { get; }

        /// <summary>
        /// Omitted certificates become empty results carrying just their label, so the three
        /// properties are never null when HasMismatches runs.
        /// </summary>
        public CertificateChainValidationResult(
            CertificateValidationResult? rootCaValidationResult = null,
            CertificateValidationResult? icaValidationResult = null,
            CertificateValidationResult? platformCertificateValidationResult = null,
            bool hasNonProductionRootWarningMismatch = false)
        {
            RootCaValidationResult = rootCaValidationResult ?? new CertificateValidationResult("Root CA");
            IcaValidationResult = icaValidationResult ?? new CertificateValidationResult("ICA");
            PlatformCertificateValidationResult = platformCertificateValidationResult ?? new CertificateValidationResult("Platform Certificate");
            HasCriticalMismatches = HasMismatches("Error");
            // When the non-production root flag is true, HasWarningMismatches is true even if all
            // three certificates report no warnings; a false flag cannot clear a warning found by
            // HasMismatches.
            HasWarningMismatches = hasNonProductionRootWarningMismatch || HasMismatches("Warning");
        }

        /// <summary>
        /// Compares the derived flags and Type, then each certificate result through its own Equals
        /// override.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is CertificateChainValidationResult other &&
                   HasCriticalMismatches == other.HasCriticalMismatches &&
                   HasWarningMismatches == other.HasWarningMismatches &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   RootCaValidationResult.Equals(other.RootCaValidationResult) &&
                   IcaValidationResult.Equals(other.IcaValidationResult) &&
                   PlatformCertificateValidationResult.Equals(other.PlatformCertificateValidationResult);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(HasCriticalMismatches);
            hash.Add(HasWarningMismatches);
            hash.Add(RootCaValidationResult);
            hash.Add(IcaValidationResult);
            hash.Add(PlatformCertificateValidationResult);

            return hash.ToHashCode();
        }

        /// <summary>
        /// Any severity other than exactly "Warning" falls to the critical branch, so passing
        /// "Error" and passing any other text give the same answer.
        /// </summary>
        private bool HasMismatches(string severity)
        {
            return severity.Equals("Warning")
                ? RootCaValidationResult.HasWarningMismatches ||
                  IcaValidationResult.HasWarningMismatches ||
                  PlatformCertificateValidationResult.HasWarningMismatches
                : RootCaValidationResult.HasCriticalMismatches ||
                  IcaValidationResult.HasCriticalMismatches ||
                  PlatformCertificateValidationResult.HasCriticalMismatches;
        }
    }
}
