/*
 * Holds one snapshot of BIOS values as init-only properties and gives it value equality, so two
 * snapshots taken separately compare equal when their values match. Equals and GetHashCode walk
 * the same members in the same order. Numbers and flags compare with ==, strings compare
 * ordinally, and the three arrays go through EnumerableUtility helpers. Empty is built with the
 * parameterless constructor, so its strings and arrays are null and its numbers and flags hold
 * their defaults.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

/// <summary>
/// Manage BIOS characteristics of a computer system.
/// </summary>
public class Win32Bios
{
    /// <summary>
    /// Empty instance.
    /// </summary>
    public static readonly Win32Bios Empty = new();

    /// <summary>
    /// The null! initializer only silences nullable warnings. An instance created without setting
    /// this property, such as Empty, holds null here, and Equals and GetHashCode pass that null on
    /// to EnumerableUtility.
    /// </summary>
    public ushort[] BiosCharacteristics { get; init; } = null!;

    public string[] BiosVersion { get; init; } = null!;

    /// <summary>
    /// Like every string property in this class, this starts as null and can be set only in an
    /// object initializer, since init accessors allow no change after construction.
    /// </summary>
    public string BuildNumber { get; init; } = null!;
    public string Caption { get; init; } = null!;
    public string CodeSet { get; init; } = null!;
    public string CurrentLanguage { get; init; } = null!;
    public string Description { get; init; } = null!;
    /// <summary>
    /// Numeric and bool properties have no initializer, so an unset one reads 0 or false and
    /// compares equal to another unset one.
    /// </summary>
    public byte EmbeddedControllerMajorVersion { get; init; }
    public byte EmbeddedControllerMinorVersion { get; init; }
    public string IdentificationCode { get; init; } = null!;
    public ushort InstallableLanguages { get; init; }
    public string InstallDate { get; init; } = null!;
    public string LanguageEdition { get; init; } = null!;
    public string[] ListOfLanguages { get; init; } = null!;
    public string Manufacturer { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string OtherTargetOs { get; init; } = null!;
    public bool PrimaryBios { get; init; }
    public string ReleaseDate { get; init; } = null!;
    public string SerialNumber { get; init; } = null!;
    public string SmBiosBiosVersion { get; init; } = null!;
    public ushort SmBiosMajorVersion { get; init; }
    public ushort SmBiosMinorVersion { get; init; }
    public bool SmBiosPresent { get; init; }
    public string SoftwareElementId { get; init; } = null!;
    public ushort SoftwareElementState { get; init; }
    public string Status { get; init; } = null!;
    public byte SystemBiosMajorVersion { get; init; }
    public byte SystemBiosMinorVersion { get; init; }
    public ushort TargetOperatingSystem { get; init; }
    public string Version { get; init; } = null!;

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // The && chain stops at the first mismatch. A null obj, or one that is not a Win32Bios,
        // fails the type pattern and returns false, while an instance of a derived class passes
        // it. Ordinal comparison is exact and case-sensitive, so "Bios" and "BIOS" differ, while
        // two nulls count as equal.
        return
            obj is Win32Bios other &&
            EnumerableUtility.SequenceEqual(BiosCharacteristics, other.BiosCharacteristics) &&
            EnumerableUtility.SequenceEqual(BiosVersion, other.BiosVersion) &&
            string.Equals(BuildNumber, other.BuildNumber, StringComparison.Ordinal) &&
            string.Equals(Caption, other.Caption, StringComparison.Ordinal) &&
            string.Equals(CodeSet, other.CodeSet, StringComparison.Ordinal) &&
            string.Equals(CurrentLanguage, other.CurrentLanguage, StringComparison.Ordinal) &&
            string.Equals(Description, other.Description, StringComparison.Ordinal) &&
            EmbeddedControllerMajorVersion == other.EmbeddedControllerMajorVersion &&
            EmbeddedControllerMinorVersion == other.EmbeddedControllerMinorVersion &&
            string.Equals(IdentificationCode, other.IdentificationCode, StringComparison.Ordinal) &&
            InstallableLanguages == other.InstallableLanguages &&
            string.Equals(InstallDate, other.InstallDate, StringComparison.Ordinal) &&
            string.Equals(LanguageEdition, other.LanguageEdition, StringComparison.Ordinal) &&
            EnumerableUtility.SequenceEqual(ListOfLanguages, other.ListOfLanguages) &&
            string.Equals(Manufacturer, other.Manufacturer, StringComparison.Ordinal) &&
            string.Equals(Name, other.Name, StringComparison.Ordinal) &&
            string.Equals(OtherTargetOs, other.OtherTargetOs, StringComparison.Ordinal) &&
            PrimaryBios == other.PrimaryBios &&
            string.Equals(ReleaseDate, other.ReleaseDate, StringComparison.Ordinal) &&
            string.Equals(SerialNumber, other.SerialNumber, StringComparison.Ordinal) &&
            string.Equals(SmBiosBiosVersion, other.SmBiosBiosVersion, StringComparison.Ordinal) &&
            SmBiosMajorVersion == other.SmBiosMajorVersion &&
            SmBiosMinorVersion == other.SmBiosMinorVersion &&
            SmBiosPresent == other.SmBiosPresent &&
            string.Equals(SoftwareElementId, other.SoftwareElementId, StringComparison.Ordinal) &&
            SoftwareElementState == other.SoftwareElementState &&
            string.Equals(Status, other.Status, StringComparison.Ordinal) &&
            SystemBiosMajorVersion == other.SystemBiosMajorVersion &&
            SystemBiosMinorVersion == other.SystemBiosMinorVersion &&
            TargetOperatingSystem == other.TargetOperatingSystem &&
            string.Equals(Version, other.Version, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Adds every member that Equals compares, so equal instances hash alike. Adding a property
        // here without comparing it in Equals would let equal objects hash differently and break
        // hash-based collections.
        HashCode hash = new();
        // HashCode is a struct, so it is passed by ref; without ref the helper would add the array
        // to a copy and the result here would not change.
        EnumerableUtility.AddSequence(ref hash, BiosCharacteristics);
        EnumerableUtility.AddSequence(ref hash, BiosVersion);
        // HashCode.Add contributes 0 for a null string, so an unset property hashes without
        // throwing.
        hash.Add(BuildNumber);
        hash.Add(Caption);
        hash.Add(CodeSet);
        hash.Add(CurrentLanguage);
        hash.Add(Description);
        hash.Add(EmbeddedControllerMajorVersion);
        hash.Add(EmbeddedControllerMinorVersion);
        hash.Add(IdentificationCode);
        hash.Add(InstallableLanguages);
        hash.Add(InstallDate);
        hash.Add(LanguageEdition);
        EnumerableUtility.AddSequence(ref hash, ListOfLanguages);
        hash.Add(Manufacturer);
        hash.Add(Name);
        hash.Add(OtherTargetOs);
        hash.Add(PrimaryBios);
        hash.Add(ReleaseDate);
        hash.Add(SerialNumber);
        hash.Add(SmBiosBiosVersion);
        hash.Add(SmBiosMajorVersion);
        hash.Add(SmBiosMinorVersion);
        hash.Add(SmBiosPresent);
        hash.Add(SoftwareElementId);
        hash.Add(SoftwareElementState);
        hash.Add(Status);
        hash.Add(SystemBiosMajorVersion);
        hash.Add(SystemBiosMinorVersion);
        hash.Add(TargetOperatingSystem);
        hash.Add(Version);
        // HashCode uses a per-process random seed, so this value differs between runs and must not
        // be stored or compared across processes.
        return hash.ToHashCode();
    }
}
