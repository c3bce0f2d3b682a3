/*
 * Carries the notBefore and notAfter values as unparsed, optional strings. Equality compares both
 * strings by ordinal value, and Empty is a shared instance with both values null.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;

public class PlatformCertificateValidity
{
    public PlatformCertificateValidity(string? notBefore = null, string? notAfter = null)
    {
        NotBefore = notBefore;
        NotAfter = notAfter;
    }

    public string? NotBefore { get; init; }

    public string? NotAfter { get; init; }

    public static readonly PlatformCertificateValidity Empty = new();

    public override bool Equals(object? obj)
    {
        return obj is PlatformCertificateValidity validity &&
               NotBefore == validity.NotBefore &&
               NotAfter == validity.NotAfter;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(NotBefore, NotAfter);
    }
}
