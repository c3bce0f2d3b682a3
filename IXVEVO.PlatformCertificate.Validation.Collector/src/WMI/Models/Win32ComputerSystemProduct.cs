/*
 * Holds eight string values for one system product and gives them value equality. Equals compares
 * them ordinally in a short-circuiting chain, and GetHashCode adds the same eight to one HashCode.
 * Empty leaves every property null, and two nulls compare equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

/// <summary>
/// Represents a product, such as a hard drive, motherboard, or BIOS, that is installed or available
/// for installation on a computer.
/// </summary>
public class Win32ComputerSystemProduct
{
    /// <summary>
    /// Empty instance.
    /// </summary>
    public static readonly Win32ComputerSystemProduct Empty = new();

    public string Caption { get; init; } = null!;
    public string Description { get; init; } = null!;
    public string IdentifyingNumber { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string SkuNumber { get; init; } = null!;
    public string Vendor { get; init; } = null!;
    public string Version { get; init; } = null!;
    public string Uuid { get; init; } = null!;

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // Ordinal comparison is case-sensitive, so Uuid values that differ only in letter case
        // count as different products. A null never equals "".
        return
            obj is Win32ComputerSystemProduct other &&
            string.Equals(Caption, other.Caption, StringComparison.Ordinal) &&
            string.Equals(Description, other.Description, StringComparison.Ordinal) &&
            string.Equals(IdentifyingNumber, other.IdentifyingNumber, StringComparison.Ordinal) &&
            string.Equals(Name, other.Name, StringComparison.Ordinal) &&
            string.Equals(SkuNumber, other.SkuNumber, StringComparison.Ordinal) &&
            string.Equals(Vendor, other.Vendor, StringComparison.Ordinal) &&
            string.Equals(Version, other.Version, StringComparison.Ordinal) &&
            string.Equals(Uuid, other.Uuid, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // A null string contributes 0, so hashing Empty does not throw.
        HashCode hash = new();
        hash.Add(Caption);
        hash.Add(Description);
        hash.Add(IdentifyingNumber);
        hash.Add(Name);
        hash.Add(SkuNumber);
        hash.Add(Vendor);
        hash.Add(Version);
        hash.Add(Uuid);
        return hash.ToHashCode();
    }
}
