using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service that provides access to IXVEVO BIOS settings through WMI.
/// </summary>
public class HpBiosSettingService : IWmiService<ICollection<HpBiosSetting>>
{
    /// <summary>
    /// The name of the WMI class that contains IXVEVO BIOS settings information.
    /// </summary>
    public const string WmiTable = "HP_BIOSSetting";

    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Initializes a new instance of the <see cref="HpBiosSettingService"/> class.
    /// </summary>
    /// <param name="wmiHelper">The WMI helper service to use for WMI operations.</param>
    /// <param name="wmiManagementObjectService">The WMI management object service to use for WMI operations.</param>
    public HpBiosSettingService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
    {
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// Retrieves IXVEVO BIOS settings from WMI.
    /// </summary>
    /// <returns>A collection of <see cref="HpBiosSetting"/> objects containing BIOS settings.</returns>
    public ICollection<HpBiosSetting> GetData()
    {
        Collection<HpBiosSetting> hpBiosSettings = new();

        // Each WMI instance becomes one setting; values absent on a given instance come back as
        // null from the helper rather than throwing.
        foreach (ManagementObject managementObject in GetManagementObjectCollection().Cast<ManagementObject>())
        {
            HpBiosSetting hpBiosSetting = new()
            {
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                Value = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Value"),
                Path = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Path"),
                IsReadOnly = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "IsReadOnly"),
                DisplayInUi = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "DisplayInUI"),
                RequiresPhysicalPresence = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "RequiresPhysicalPresence"),
                Sequence = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Sequence"),
                Prerequisites = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "Prerequisites")
            };

            hpBiosSettings.Add(hpBiosSetting);
            // Each object is disposed after its values are copied, so the returned settings hold
            // no live WMI references.
            managementObject.Dispose();
        }

        return hpBiosSettings;
    }

    /// <summary>
    /// Gets a collection of ManagementBaseObjects from the IXVEVO BIOS WMI namespace.
    /// </summary>
    /// <returns>A collection of ManagementBaseObjects representing IXVEVO BIOS settings.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The scope names the local machine explicitly and a vendor namespace; on machines without
        // that namespace the query fails rather than returning empty.
        string scope = "\\\\" + Environment.MachineName + "\\root\\IXVEVO\\InstrumentedBIOS";
        
        // Use the dependency-injected service if available, otherwise create a new instance
        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, scope);
        }
        
        // Fallback to direct instantiation ONLY if the DI container passed a null service
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, scope);
    }
}
