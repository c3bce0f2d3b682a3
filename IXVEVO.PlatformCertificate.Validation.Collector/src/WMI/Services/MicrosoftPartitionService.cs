using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service that provides access to disk partition information through Microsoft WMI classes.
/// </summary>
public class MicrosoftPartitionService : IWmiService<ICollection<MicrosoftPartition>>
{
    /// <summary>
    /// The name of the WMI class that contains partition information.
    /// </summary>
    public const string WmiTable = "MSFT_Partition";

    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Initializes a new instance of the <see cref="MicrosoftPartitionService"/> class.
    /// </summary>
    /// <param name="wmiHelper">The WMI helper service to use for WMI operations.</param>
    /// <param name="wmiManagementObjectService">The WMI management object service to use for WMI operations.</param>
    public MicrosoftPartitionService(IWmiHelper? wmiHelper = null, IWmiManagementObjectService? wmiManagementObjectService = null)
    {
        // Defaults replace null arguments, so the services are always usable after construction.
        _wmiHelper = wmiHelper ?? new WmiHelper();
        _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
    }

    /// <summary>
    /// Retrieves partition information from Microsoft WMI classes.
    /// </summary>
    /// <returns>A collection of <see cref="MicrosoftPartition"/> objects containing partition information.</returns>
    public ICollection<MicrosoftPartition> GetData()
    {
        Collection<MicrosoftPartition> microsoftPartitions = new();

        // One record per partition; missing properties become null rather than aborting
        // collection.
        foreach (ManagementObject managementObject in GetManagementObjectCollection().Cast<ManagementObject>())
        {
            MicrosoftPartition microsoftPartition = new()
            {
                DiskNumber = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "DiskNumber"),
                PartitionNumber = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "PartitionNumber"),
                DriveLetter = _wmiHelper.GetSafeValueOrNull<char>(managementObject, "DriveLetter"),
                AccessPaths = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "AccessPaths"),
                OperationalStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "OperationalStatus"),
                TransitionState = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "TransitionState"),
                Size = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "Size"),
                MbrType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "MbrType"),
                GptType = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "GptType"),
                Guid = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Guid"),
                IsReadOnly = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsReadOnly"),
                IsOffline = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsOffline"),
                IsSystem = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsSystem"),
                IsBoot = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsBoot"),
                IsActive = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsActive"),
                IsHidden = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsHidden"),
                IsShadowCopy = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsShadowCopy"),
                NoDefaultDriveLetter = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "NoDefaultDriveLetter")
            };

            microsoftPartitions.Add(microsoftPartition);
            // Disposal after copying keeps WMI objects out of the returned data.
            managementObject.Dispose();
        }

        return microsoftPartitions;
    }

    /// <summary>
    /// Gets a collection of ManagementBaseObjects from the Storage namespace.
    /// </summary>
    /// <returns>A collection of ManagementBaseObjects representing partition information.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // Partitions are queried from the same local storage namespace as disks, so the disk
        // number can relate the two.
        string scope = "\\\\" + Environment.MachineName + "\\root\\Microsoft\\Windows\\Storage";
        return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, scope);
    }
}
