/*
 * Holds one snapshot of computer-system values as init-only properties and gives it value equality
 * for comparing snapshots. Equals runs a single short-circuiting && chain over every property, and
 * GetHashCode adds the same properties to one HashCode in the same order, so instances that
 * compare equal also hash alike. The eight array properties go through EnumerableUtility on both
 * sides instead of the reference equality arrays have by default. The shared Empty instance leaves
 * strings and arrays null and numbers and flags at their defaults.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

/// <summary>
/// Manage system components. Unitary computer systems, multiprocessor computers, and hybrid systems are all represented.
/// </summary>
public class Win32ComputerSystem
{
    /// <summary>
    /// Empty instance.
    /// </summary>
    public static readonly Win32ComputerSystem Empty = new();

    /// <summary>
    /// Unsigned numeric properties like this hold raw codes with no enum mapping in this class.
    /// Equals compares the numbers directly, and an unset property reads 0, which compares equal to
    /// a real 0.
    /// </summary>
    public ushort AdminPasswordStatus { get; init; }
    public bool AutomaticManagedPagefile { get; init; }
    public bool AutomaticResetBootOption { get; init; }
    public bool AutomaticResetCapability { get; init; }
    public ushort BootOptionOnLimit { get; init; }
    public ushort BootOptionOnWatchDog { get; init; }
    public bool BootRomSupported { get; init; }
    /// <summary>
    /// The null! initializer only suppresses nullable warnings. Equals treats two nulls as equal
    /// but a null as different from "", because ordinal comparison keeps null and the empty string
    /// apart.
    /// </summary>
    public string BootupState { get; init; } = null!;
    /// <summary>
    /// This is the first of eight array properties. Each one is compared and hashed through
    /// EnumerableUtility, so any array added later must use both helpers, or equal instances could
    /// hash differently.
    /// </summary>
    public ushort[] BootStatus { get; init; } = null!;
    public string Caption { get; init; } = null!;
    public ushort ChassisBootupState { get; init; }
    public string ChassisSkuNumber { get; init; } = null!;
    public string CreationClassName { get; init; } = null!;
    /// <summary>
    /// This is declared as short, not ushort like most of its neighbours, so it can hold negative
    /// values, and Equals compares them as they are.
    /// </summary>
    public short CurrentTimeZone { get; init; }
    public bool DaylightInEffect { get; init; }
    public string Description { get; init; } = null!;
    public string DnsHostName { get; init; } = null!;
    public string Domain { get; init; } = null!;
    public ushort DomainRole { get; init; }
    public bool EnableDaylightSavingsTime { get; init; }
    public ushort FrontPanelResetStatus { get; init; }
    public bool HypervisorPresent { get; init; }
    public bool InfraredSupported { get; init; }
    /// <summary>
    /// A string array, compared element by element through the helper rather than by reference. Two
    /// separately built arrays with the same strings therefore count as the same value.
    /// </summary>
    public string[] InitialLoadInfo { get; init; } = null!;
    public string InstallDate { get; init; } = null!;
    public ushort KeyboardPasswordStatus { get; init; }
    public string LastLoadInfo { get; init; } = null!;
    public string Manufacturer { get; init; } = null!;
    public string Model { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string NameFormat { get; init; } = null!;
    public bool NetworkServerModeEnabled { get; init; }
    public uint NumberOfLogicalProcessors { get; init; }
    public uint NumberOfProcessors { get; init; }
    /// <summary>
    /// This is the only byte array. It goes through the same generic EnumerableUtility helpers as
    /// the string and ushort arrays rather than a byte-specific comparison.
    /// </summary>
    public byte[] OemLogoBitmap { get; init; } = null!;
    public string[] OemStringArray { get; init; } = null!;
    public bool PartOfDomain { get; init; }
    /// <summary>
    /// This is the only long property, so Equals compares the full 64-bit value. hash.Add receives
    /// it whole rather than a truncated int.
    /// </summary>
    public long PauseAfterReset { get; init; }
    public ushort PcSystemType { get; init; }
    public ushort PcSystemTypeEx { get; init; }
    public ushort[] PowerManagementCapabilities { get; init; } = null!;
    public bool PowerManagementSupported { get; init; }
    public ushort PowerOnPasswordStatus { get; init; }
    public ushort PowerState { get; init; }
    public ushort PowerSupplyState { get; init; }
    public string PrimaryOwnerContact { get; init; } = null!;
    public string PrimaryOwnerName { get; init; } = null!;
    public ushort ResetCapability { get; init; }
    /// <summary>
    /// ResetCount and ResetLimit are signed shorts, so negative values are kept as they are rather
    /// than wrapping into large unsigned numbers.
    /// </summary>
    public short ResetCount { get; init; }
    public short ResetLimit { get; init; }
    public string[] Roles { get; init; } = null!;
    public string Status { get; init; } = null!;
    public string[] SupportContactDescription { get; init; } = null!;
    public string SystemFamily { get; init; } = null!;
    public string SystemSkuNumber { get; init; } = null!;
    public ushort SystemStartupDelay { get; init; }
    public string[] SystemStartupOptions { get; init; } = null!;
    /// <summary>
    /// A byte, not ushort like the other startup values, so its range is 0 to 255.
    /// </summary>
    public byte SystemStartupSetting { get; init; }
    public string SystemType { get; init; } = null!;
    public ushort ThermalState { get; init; }
    /// <summary>
    /// This is the only ulong property, so values above the uint range fit. Equals compares all 64
    /// bits, while the hash mixes them down to an int.
    /// </summary>
    public ulong TotalPhysicalMemory { get; init; }
    public string UserName { get; init; } = null!;
    public ushort WakeUpType { get; init; }
    public string Workgroup { get; init; } = null!;

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // The type pattern rejects null and unrelated types by returning false, but accepts
        // derived classes. The chain then stops at the first property that differs, so cheap
        // integer checks placed early end the comparison sooner when they differ. All string
        // checks use ordinal comparison, which is case-sensitive and culture-independent.
        return
            obj is Win32ComputerSystem other &&
            AdminPasswordStatus == other.AdminPasswordStatus &&
            AutomaticManagedPagefile == other.AutomaticManagedPagefile &&
            AutomaticResetBootOption == other.AutomaticResetBootOption &&
            AutomaticResetCapability == other.AutomaticResetCapability &&
            BootOptionOnLimit == other.BootOptionOnLimit &&
            BootOptionOnWatchDog == other.BootOptionOnWatchDog &&
            BootRomSupported == other.BootRomSupported &&
            string.Equals(BootupState, other.BootupState, StringComparison.Ordinal) &&
            EnumerableUtility.SequenceEqual(BootStatus, other.BootStatus) &&
            string.Equals(Caption, other.Caption, StringComparison.Ordinal) &&
            ChassisBootupState == other.ChassisBootupState &&
            string.Equals(ChassisSkuNumber, other.ChassisSkuNumber, StringComparison.Ordinal) &&
            string.Equals(CreationClassName, other.CreationClassName, StringComparison.Ordinal) &&
            CurrentTimeZone == other.CurrentTimeZone &&
            DaylightInEffect == other.DaylightInEffect &&
            string.Equals(Description, other.Description, StringComparison.Ordinal) &&
            string.Equals(DnsHostName, other.DnsHostName, StringComparison.Ordinal) &&
            string.Equals(Domain, other.Domain, StringComparison.Ordinal) &&
            DomainRole == other.DomainRole &&
            EnableDaylightSavingsTime == other.EnableDaylightSavingsTime &&
            FrontPanelResetStatus == other.FrontPanelResetStatus &&
            HypervisorPresent == other.HypervisorPresent &&
            InfraredSupported == other.InfraredSupported &&
            EnumerableUtility.SequenceEqual(InitialLoadInfo, other.InitialLoadInfo) &&
            string.Equals(InstallDate, other.InstallDate, StringComparison.Ordinal) &&
            KeyboardPasswordStatus == other.KeyboardPasswordStatus &&
            string.Equals(LastLoadInfo, other.LastLoadInfo, StringComparison.Ordinal) &&
            string.Equals(Manufacturer, other.Manufacturer, StringComparison.Ordinal) &&
            string.Equals(Model, other.Model, StringComparison.Ordinal) &&
            string.Equals(Name, other.Name, StringComparison.Ordinal) &&
            string.Equals(NameFormat, other.NameFormat, StringComparison.Ordinal) &&
            NetworkServerModeEnabled == other.NetworkServerModeEnabled &&
            NumberOfLogicalProcessors == other.NumberOfLogicalProcessors &&
            NumberOfProcessors == other.NumberOfProcessors &&
            EnumerableUtility.SequenceEqual(OemLogoBitmap, other.OemLogoBitmap) &&
            EnumerableUtility.SequenceEqual(OemStringArray, other.OemStringArray) &&
            PartOfDomain == other.PartOfDomain &&
            PauseAfterReset == other.PauseAfterReset &&
            PcSystemType == other.PcSystemType &&
            PcSystemTypeEx == other.PcSystemTypeEx &&
            EnumerableUtility.SequenceEqual(PowerManagementCapabilities, other.PowerManagementCapabilities) &&
            PowerManagementSupported == other.PowerManagementSupported &&
            PowerOnPasswordStatus == other.PowerOnPasswordStatus &&
            PowerState == other.PowerState &&
            PowerSupplyState == other.PowerSupplyState &&
            string.Equals(PrimaryOwnerContact, other.PrimaryOwnerContact, StringComparison.Ordinal) &&
            string.Equals(PrimaryOwnerName, other.PrimaryOwnerName, StringComparison.Ordinal) &&
            ResetCapability == other.ResetCapability &&
            ResetCount == other.ResetCount &&
            ResetLimit == other.ResetLimit &&
            EnumerableUtility.SequenceEqual(Roles, other.Roles) &&
            string.Equals(Status, other.Status, StringComparison.Ordinal) &&
            EnumerableUtility.SequenceEqual(SupportContactDescription, other.SupportContactDescription) &&
            string.Equals(SystemFamily, other.SystemFamily, StringComparison.Ordinal) &&
            string.Equals(SystemSkuNumber, other.SystemSkuNumber, StringComparison.Ordinal) &&
            SystemStartupDelay == other.SystemStartupDelay &&
            EnumerableUtility.SequenceEqual(SystemStartupOptions, other.SystemStartupOptions) &&
            SystemStartupSetting == other.SystemStartupSetting &&
            string.Equals(SystemType, other.SystemType, StringComparison.Ordinal) &&
            ThermalState == other.ThermalState &&
            TotalPhysicalMemory == other.TotalPhysicalMemory &&
            string.Equals(UserName, other.UserName, StringComparison.Ordinal) &&
            WakeUpType == other.WakeUpType &&
            string.Equals(Workgroup, other.Workgroup, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // A fresh HashCode starts from the process-wide random seed. Each Add mixes one value in,
        // so the result depends on both the values and the order of the calls.
        HashCode hash = new();
        hash.Add(AdminPasswordStatus);
        hash.Add(AutomaticManagedPagefile);
        hash.Add(AutomaticResetBootOption);
        hash.Add(AutomaticResetCapability);
        hash.Add(BootOptionOnLimit);
        hash.Add(BootOptionOnWatchDog);
        hash.Add(BootRomSupported);
        // A null string adds 0, so Empty hashes without throwing.
        hash.Add(BootupState);
        // Arrays are hashed by their elements in order. Contents and order in Equals must stay
        // consistent with how they are hashed here.
        EnumerableUtility.AddSequence(ref hash, BootStatus);
        hash.Add(Caption);
        hash.Add(ChassisBootupState);
        hash.Add(ChassisSkuNumber);
        hash.Add(CreationClassName);
        hash.Add(CurrentTimeZone);
        hash.Add(DaylightInEffect);
        hash.Add(Description);
        hash.Add(DnsHostName);
        hash.Add(Domain);
        hash.Add(DomainRole);
        hash.Add(EnableDaylightSavingsTime);
        hash.Add(FrontPanelResetStatus);
        hash.Add(HypervisorPresent);
        hash.Add(InfraredSupported);
        // Passed by ref because HashCode is a struct; without ref, the elements would be added to
        // a copy and lost.
        EnumerableUtility.AddSequence(ref hash, InitialLoadInfo);
        hash.Add(InstallDate);
        hash.Add(KeyboardPasswordStatus);
        hash.Add(LastLoadInfo);
        hash.Add(Manufacturer);
        hash.Add(Model);
        hash.Add(Name);
        hash.Add(NameFormat);
        hash.Add(NetworkServerModeEnabled);
        hash.Add(NumberOfLogicalProcessors);
        hash.Add(NumberOfProcessors);
        // The byte array is hashed through the same helper as the other arrays, matching the
        // SequenceEqual call Equals uses for it.
        EnumerableUtility.AddSequence(ref hash, OemLogoBitmap);
        EnumerableUtility.AddSequence(ref hash, OemStringArray);
        hash.Add(PartOfDomain);
        hash.Add(PauseAfterReset);
        hash.Add(PcSystemType);
        hash.Add(PcSystemTypeEx);
        EnumerableUtility.AddSequence(ref hash, PowerManagementCapabilities);
        hash.Add(PowerManagementSupported);
        hash.Add(PowerOnPasswordStatus);
        hash.Add(PowerState);
        hash.Add(PowerSupplyState);
        hash.Add(PrimaryOwnerContact);
        hash.Add(PrimaryOwnerName);
        hash.Add(ResetCapability);
        hash.Add(ResetCount);
        hash.Add(ResetLimit);
        EnumerableUtility.AddSequence(ref hash, Roles);
        hash.Add(Status);
        EnumerableUtility.AddSequence(ref hash, SupportContactDescription);
        hash.Add(SystemFamily);
        hash.Add(SystemSkuNumber);
        hash.Add(SystemStartupDelay);
        EnumerableUtility.AddSequence(ref hash, SystemStartupOptions);
        hash.Add(SystemStartupSetting);
        hash.Add(SystemType);
        hash.Add(ThermalState);
        // A ulong reaches HashCode through its own GetHashCode, which folds its 64 bits into an
        // int, so different values can share a hash while still comparing unequal in Equals.
        hash.Add(TotalPhysicalMemory);
        hash.Add(UserName);
        hash.Add(WakeUpType);
        hash.Add(Workgroup);
        // Because of the random seed, this value differs between process runs and is only good for
        // in-memory lookups.
        return hash.ToHashCode();
    }
}
