/*
 * Immutable pass or fail outcome of a revocation check with an optional reason, which is null when
 * none is given. Equality compares both values, the reason ordinally, so two null reasons match.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models;

public class RevocationResult(bool passed, string reasonMessage = null)
{
    public bool Passed { get; } = passed;
    public string ReasonMessage { get; } = reasonMessage;

    public override bool Equals(object obj)
        => obj is RevocationResult other
           && Passed == other.Passed
           && string.Equals(ReasonMessage, other.ReasonMessage, StringComparison.Ordinal);

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(Passed);
        hashCode.Add(ReasonMessage);
        return hashCode.ToHashCode();
    }
}
