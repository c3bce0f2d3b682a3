/*
 * Reads every MSFT_Disk instance from the local Storage namespace and copies about thirty of its
 * properties into MicrosoftDisk objects, one per instance. GetData asks
 * GetManagementObjectCollection for the raw WMI objects, reads each property through the helper by
 * its WMI name, and disposes each object right after its values are copied. The helper and the
 * object service come from the constructor or are created there, so neither field is null once
 * construction ends. No filtering or sorting is done, and an empty query result yields an empty
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service that provides access to disk information through Microsoft WMI classes.
/// </summary>
public class MicrosoftDiskService : IWmiService<ICollection<MicrosoftDisk>>
{
    /// <summary>
    /// The name of the WMI class that contains disk information.
    /// </summary>
    public const string WmiTable = "MSFT_Disk";

    /// <summary>
    /// Used for every property read; the constructor puts a new WmiHelper here when none is passed.
    /// </summary>
    private readonly IWmiHelper _wmiHelper;
    /// <summary>
    /// Runs the WMI query; like the helper it is never null after construction, which is why
    /// GetManagementObjectCollection calls it without a null check.
    /// </summary>
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Initializes a new instance of the <see cref="MicrosoftDiskService"/> class.
    /// </summary>
    /// <param name="wmiHelper">The WMI helper service to use for WMI operations.</param>
    /// <param name="wmiManagementObjectService">The WMI management object service to use for WMI operations.</param>
    public MicrosoftDiskService(IWmiHelper? wmiHelper = null, IWmiManagementObjectService? wmiManagementObjectService = null)
    {
        // Both parameters are optional, so the class can be built with no arguments; the
        // null-coalescing defaults fall back to the real WMI implementations, while callers can
        // still pass their own.
        _wmiHelper = wmiHelper ?? new WmiHelper();
        _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
    }

    /// <summary>
    /// Retrieves disk information from Microsoft WMI classes.
    /// </summary>
    /// <returns>A collection of <see cref="MicrosoftDisk"/> objects containing disk information.</returns>
    public ICollection<MicrosoftDisk> GetData()
    {
        Collection<MicrosoftDisk> microsoftDisks = new();

        // Cast<ManagementObject> expects each returned item to be a ManagementObject; an item of
        // another type would throw InvalidCastException while the loop enumerates.
        foreach (ManagementObject managementObject in GetManagementObjectCollection().Cast<ManagementObject>())
        {
            // The generic argument sets the type each property is read as, for example Size,
            // AllocatedSize and LargestFreeExtent as ulong, and OperationalStatus as a ushort
            // array.
            MicrosoftDisk microsoftDisk = new()
            {
                Path = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Path"),
                Location = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Location"),
                FriendlyName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "FriendlyName"),
                UniqueId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "UniqueId"),
                UniqueIdFormat = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "UniqueIdFormat"),
                Number = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Number"),
                SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
                FirmwareVersion = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "FirmwareVersion"),
                Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
                Model = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Model"),
                Size = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "Size"),
                AllocatedSize = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "AllocatedSize"),
                LogicalSectorSize = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "LogicalSectorSize"),
                PhysicalSectorSize = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "PhysicalSectorSize"),
                LargestFreeExtent = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "LargestFreeExtent"),
                NumberOfPartitions = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfPartitions"),
                ProvisioningType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ProvisioningType"),
                OperationalStatus = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "OperationalStatus"),
                HealthStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "HealthStatus"),
                BusType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "BusType"),
                PartitionStyle = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PartitionStyle"),
                Signature = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Signature"),
                Guid = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Guid"),
                IsOffline = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsOffline"),
                OfflineReason = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "OfflineReason"),
                IsReadOnly = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsReadOnly"),
                IsSystem = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsSystem"),
                IsClustered = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsClustered"),
                IsBoot = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsBoot"),
                BootFromDisk = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "BootFromDisk")
            };

            microsoftDisks.Add(microsoftDisk);
            // Disposal comes after the initializer and the Add, so each object is released once
            // per loop turn; moving it above the property reads would read from a disposed object.
            managementObject.Dispose();
        }

        return microsoftDisks;
    }

    /// <summary>
    /// Gets a collection of ManagementBaseObjects from the Storage namespace.
    /// </summary>
    /// <returns>A collection of ManagementBaseObjects representing disk information.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The scope names the local machine explicitly; on a machine named PC01 it becomes
        // \\PC01\root\Microsoft\Windows\Storage.
        string scope = "\\\\" + Environment.MachineName + "\\root\\Microsoft\\Windows\\Storage";
        return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, scope);
    }
}
