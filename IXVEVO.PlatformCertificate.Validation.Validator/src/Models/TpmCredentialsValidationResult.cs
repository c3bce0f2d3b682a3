/*
 * Gathers the validation results for the TPM's certificate chain: a root CA, a stack of
 * intermediate CAs and the endorsement certificate. The constructor replaces a missing root or
 * endorsement result with an empty one labelled with its certificate type and keeps a missing ICA
 * stack as null. It then computes two flags that are true when any part reports a mismatch of that
 * severity. Equality and hashing include the ICA stack, which enumerates from the last pushed
 * entry to the first, so push order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models;

public class TpmCredentialsValidationResult
{
    public TpmCredentialsValidationResult(
        CertificateValidationResult rootCaValidationResult = null,
        Stack<CertificateValidationResult> icaValidationResults = null,
        CertificateValidationResult endorsementCertificateValidationResult = null
    )
    {
        RootCaValidationResult = rootCaValidationResult ?? new CertificateValidationResult(CertificateTypes.RootCertificateAuthority);
        IcaValidationResults = icaValidationResults;
        EndorsementCertificateValidationResult = endorsementCertificateValidationResult ?? new CertificateValidationResult(CertificateTypes.EndorsementCertificate);
        // The three properties must already be set here, since HasMismatches reads them instead of
        // the parameters.
        HasCriticalMismatches = HasMismatches(SeverityLevel.Error);
        HasWarningMismatches = HasMismatches(SeverityLevel.Warning);
    }

    public string Type { get; } = ValidationTypes.TpmCredentials;

    public override bool Equals(object obj)
        => obj is TpmCredentialsValidationResult other &&
           Type.Equals(other.Type, StringComparison.Ordinal) &&
           HasCriticalMismatches == other.HasCriticalMismatches &&
           HasWarningMismatches == other.HasWarningMismatches &&
           RootCaValidationResult.Equals(other.RootCaValidationResult) &&
           EnumerableUtility.SequenceEqual(IcaValidationResults, other.IcaValidationResults) &&
           EndorsementCertificateValidationResult.Equals(other.EndorsementCertificateValidationResult);

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(Type);
        hashCode.Add(HasCriticalMismatches);
        hashCode.Add(HasWarningMismatches);
        hashCode.Add(RootCaValidationResult);
        EnumerableUtility.AddSequence(ref hashCode, IcaValidationResults);
        hashCode.Add(EndorsementCertificateValidationResult);
        return hashCode.ToHashCode();
    }

    public bool HasCriticalMismatches { get; }

    public bool HasWarningMismatches { get; }

    public CertificateValidationResult RootCaValidationResult { get; }

    /// <summary>
    /// Null when the constructor received none; the mismatch checks treat null and empty alike as
    /// having no mismatches.
    /// </summary>
    public Stack<CertificateValidationResult> IcaValidationResults { get; }

    public CertificateValidationResult EndorsementCertificateValidationResult { get; }

    /// <summary>
    /// Returns false for a null or empty stack. Otherwise it checks whether any entry has the
    /// requested flag. For example, with two ICA results where only one has a warning and neither
    /// has an error, Warning yields true and Error yields false.
    /// </summary>
    private static bool AnyMismatch(Stack<CertificateValidationResult> certificateValidationResults, string severity)
    {
        if (certificateValidationResults is null)
        {
            return false;
        }

        return certificateValidationResults.Count > 0
            ? severity.Equals(SeverityLevel.Warning)
                ? certificateValidationResults.Any(x => x.HasWarningMismatches)
                : certificateValidationResults.Any(x => x.HasCriticalMismatches)
            : false;
    }

    /// <summary>
    /// Severities other than Warning are checked against the critical flags.
    /// </summary>
    private bool HasMismatches(string severity)
    {
        if (severity.Equals(SeverityLevel.Warning))
        {
            return RootCaValidationResult.HasWarningMismatches
                   || AnyMismatch(IcaValidationResults, severity)
                   || EndorsementCertificateValidationResult.HasWarningMismatches;
        }
        else
        {
            return RootCaValidationResult.HasCriticalMismatches
                   || AnyMismatch(IcaValidationResults, severity)
                   || EndorsementCertificateValidationResult.HasCriticalMismatches;
        }
    }
}
