/*
 * Combines the results of checking a platform certificate's attributes, custom attributes and
 * components into one object whose two flags summarize them. The constructor replaces missing
 * attribute results with fresh empty instances and flattens the component results into a sequence.
 * It then derives each flag by OR-ing the matching flag of all three parts. Equality and hashing
 * cover the type label, both flags, both attribute results and the component sequence.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using IXVEVO.PlatformCertificate.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models;

public class PlatformCertificateValidationResult
{
    public PlatformCertificateValidationResult(AllComponentsValidationResult allComponentValidationResults, PlatformAttributesValidationResult platformAttributesValidationResult = null, HpCustomAttributesValidationResult hpCustomAttributesValidationResult = null)
    {
        // Both attribute results must be assigned before HasMismatches runs below, because it
        // reads these properties rather than the constructor arguments.
        PlatformAttributesValidationResult = platformAttributesValidationResult ?? new PlatformAttributesValidationResult();
        HPCustomAttributesValidationResult = hpCustomAttributesValidationResult ?? new HpCustomAttributesValidationResult();
        ComponentValidationResults = allComponentValidationResults.ToCollection();
        // A single error-level mismatch anywhere, for example in one component only, makes the
        // whole certificate critical.
        HasCriticalMismatches = HasMismatches(allComponentValidationResults, SeverityLevel.Error);
        HasWarningMismatches = HasMismatches(allComponentValidationResults, SeverityLevel.Warning);
    }

    public string Type { get; } = CertificateTypes.PlatformCertificate;

    public override bool Equals(object obj)
        => obj is PlatformCertificateValidationResult other
            && Type.Equals(other.Type, StringComparison.Ordinal)
            && HasCriticalMismatches == other.HasCriticalMismatches
            && HasWarningMismatches == other.HasWarningMismatches
            && PlatformAttributesValidationResult.Equals(other.PlatformAttributesValidationResult)
            && HPCustomAttributesValidationResult.Equals(other.HPCustomAttributesValidationResult)
            && EnumerableUtility.SequenceEqual(ComponentValidationResults, other.ComponentValidationResults);

    /// <summary>
    /// Mixes in the same fields that Equals compares, adding the components element by element.
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(Type);
        hashCode.Add(HasCriticalMismatches);
        hashCode.Add(HasWarningMismatches);
        hashCode.Add(PlatformAttributesValidationResult);
        hashCode.Add(HPCustomAttributesValidationResult);
        Validation.Commons.Utilities.EnumerableUtility.AddSequence(ref hashCode, ComponentValidationResults);
        return hashCode.ToHashCode();
    }

    public bool HasCriticalMismatches { get; }

    public bool HasWarningMismatches { get; }

    public PlatformAttributesValidationResult PlatformAttributesValidationResult { get; }

    public HpCustomAttributesValidationResult HPCustomAttributesValidationResult { get; }

    public IEnumerable<ComponentValidationResult> ComponentValidationResults { get; }

    /// <summary>
    /// Any severity other than Warning, including Information or None, takes the critical branch,
    /// so only Warning and Error give distinct answers.
    /// </summary>
    private bool HasMismatches(AllComponentsValidationResult allComponentsValidationResult, string severity)
    {
        if (severity.Equals(SeverityLevel.Warning))
        {
            return PlatformAttributesValidationResult.HasWarningMismatches
                   || HPCustomAttributesValidationResult.HasWarningMismatches
                   || allComponentsValidationResult.HasWarningMismatches;
        }

        return PlatformAttributesValidationResult.HasCriticalMismatches
               || HPCustomAttributesValidationResult.HasCriticalMismatches
               || allComponentsValidationResult.HasCriticalMismatches;
    }
}
