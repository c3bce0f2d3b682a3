/*
 * Gathers the per-class snapshots collected for one machine into a single object with value
 * equality, so two collections can be compared as a whole. Collection properties compare with LINQ
 * SequenceEqual, which uses each element type's Equals and requires the same order. Single models
 * compare through their own Equals. Defaults are shared empty arrays and each model's Empty
 * instance, so a default Win32Data has no null members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

/// <summary>
/// Store WMI class instances and helper methods to operate with them.
/// </summary>
public class Win32Data
{
    /// <summary>
    /// Empty object.
    /// </summary>
    public static readonly Win32Data Empty = new();

    /// <summary>
    /// Array.Empty returns one shared zero-length array, which is fixed-size as an ICollection.
    /// Calling Add or Remove on the default value throws NotSupportedException, so callers supply
    /// their own collection through init.
    /// </summary>
    public ICollection<HpBiosSetting> HpBiosSettings { get; init; } = Array.Empty<HpBiosSetting>();
    public Win32BaseBoard Win32BaseBoard { get; init; } = Win32BaseBoard.Empty;
    public Win32Bios Win32Bios { get; init; } = Win32Bios.Empty;
    public Win32ComputerSystem Win32ComputerSystem { get; init; } = Win32ComputerSystem.Empty;
    public Win32ComputerSystemProduct Win32ComputerSystemProduct { get; init; } = Win32ComputerSystemProduct.Empty;
    public ICollection<MicrosoftDisk> MicrosoftDisks { get; init; } = Array.Empty<MicrosoftDisk>();
    public ICollection<MicrosoftNetworkAdapter> MicrosoftNetworkAdapters { get; init; } = Array.Empty<MicrosoftNetworkAdapter>();
    public ICollection<Win32PhysicalMemory> Win32PhysicalMemories { get; init; } = Array.Empty<Win32PhysicalMemory>();
    public Win32Processor Win32Processor { get; init; } = Win32Processor.Empty;
    public Win32SystemEnclosure Win32SystemEnclosure { get; init; } = Win32SystemEnclosure.Empty;
    public ICollection<Win32VideoController> Win32VideoControllers { get; init; } = Array.Empty<Win32VideoController>();
    public MicrosoftSmBiosRawTables MicrosoftSmBiosRawTables { get; init; } = MicrosoftSmBiosRawTables.Empty;
    /// <summary>
    /// Unlike the string properties of the other models, this defaults to string.Empty, so an unset
    /// value compares unequal to an explicit null.
    /// </summary>
    public string MbnDeviceId { get; init; } = string.Empty;

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // SequenceEqual requires the same order, so the same items in a different order make the
        // objects unequal. Nested models are compared by calling Equals on this instance's value,
        // so these properties must not be initialized to null.
        return
            obj is Win32Data other &&
            HpBiosSettings.SequenceEqual(other.HpBiosSettings) &&
            Win32BaseBoard.Equals(other.Win32BaseBoard) &&
            Win32Bios.Equals(other.Win32Bios) &&
            Win32ComputerSystem.Equals(other.Win32ComputerSystem) &&
            Win32ComputerSystemProduct.Equals(other.Win32ComputerSystemProduct) &&
            MicrosoftDisks.SequenceEqual(other.MicrosoftDisks) &&
            MicrosoftNetworkAdapters.SequenceEqual(other.MicrosoftNetworkAdapters) &&
            Win32PhysicalMemories.SequenceEqual(other.Win32PhysicalMemories) &&
            Win32Processor.Equals(other.Win32Processor) &&
            Win32SystemEnclosure.Equals(other.Win32SystemEnclosure) &&
            Win32VideoControllers.SequenceEqual(other.Win32VideoControllers) &&
            MicrosoftSmBiosRawTables.Equals(other.MicrosoftSmBiosRawTables) &&
            string.Equals(MbnDeviceId, other.MbnDeviceId, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Collections contribute each of their items in order, and nested models contribute
        // their own GetHashCode. The order of the Add calls must match the order of the
        // comparisons in Equals.
        HashCode hash = new();
        // AddSequence takes the HashCode by ref because it is a struct; without ref, the items
        // would be added to a copy and lost.
        EnumerableUtility.AddSequence(ref hash, HpBiosSettings);
        hash.Add(Win32BaseBoard);
        hash.Add(Win32Bios);
        hash.Add(Win32ComputerSystem);
        hash.Add(Win32ComputerSystemProduct);
        EnumerableUtility.AddSequence(ref hash, MicrosoftDisks);
        EnumerableUtility.AddSequence(ref hash, MicrosoftNetworkAdapters);
        EnumerableUtility.AddSequence(ref hash, Win32PhysicalMemories);
        hash.Add(Win32Processor);
        hash.Add(Win32SystemEnclosure);
        EnumerableUtility.AddSequence(ref hash, Win32VideoControllers);
        hash.Add(MicrosoftSmBiosRawTables);
        hash.Add(MbnDeviceId);
        return hash.ToHashCode();
    }
}
