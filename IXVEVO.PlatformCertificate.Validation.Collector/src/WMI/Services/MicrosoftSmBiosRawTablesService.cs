using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service that provides access to Microsoft SMBIOS raw tables through WMI.
/// </summary>
public class MicrosoftSmBiosRawTablesService : IWmiService<MicrosoftSmBiosRawTables>
{
    private const string WmiTable = "MSSmBios_RawSMBiosTables";

    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Initializes a new instance of the <see cref="MicrosoftSmBiosRawTablesService"/> class.
    /// </summary>
    /// <param name="wmiHelper">The WMI helper service to use for WMI operations.</param>
    /// <param name="wmiManagementObjectService">The WMI management object service to use for WMI operations.</param>
    public MicrosoftSmBiosRawTablesService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
    {
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// Retrieves SMBIOS raw table information from Microsoft WMI namespace.
    /// </summary>
    /// <returns>A <see cref="MicrosoftSmBiosRawTables"/> object containing SMBIOS raw table information.</returns>
    public MicrosoftSmBiosRawTables GetData()
    {
        ICollection<ManagementBaseObject> managementBaseObjects = GetManagementObjectCollection();

        // First throws when no SMBIOS instance exists; only the first instance is read, and all of
        // them are disposed below.
        ManagementObject managementObject = managementBaseObjects.Cast<ManagementObject>().First();
            
        MicrosoftSmBiosRawTables smBiosRawTables = new()
        {
            Active = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Active"),
            DmiRevision = _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "DmiRevision"),
            InstanceName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstanceName"),
            Size = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Size"),
            SmBiosData = _wmiHelper.GetSafeValueOrNull<byte[]>(managementObject, "SMBiosData"),
            SmBiosMajorVersion = _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "SmbiosMajorVersion"),
            SmBiosMinorVersion = _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "SmbiosMinorVersion"),
            Used20CallingMethod = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Used20CallingMethod")
        };

        // Every returned object is disposed, including any beyond the first, after the values have
        // been copied out.
        foreach (ManagementBaseObject managementObjectItem in managementBaseObjects)
        {
            managementObjectItem.Dispose();
        }

        return smBiosRawTables;
    }

    /// <summary>
    /// Gets a collection of ManagementBaseObjects from the WMI namespace.
    /// </summary>
    /// <returns>A collection of ManagementBaseObjects representing SMBIOS raw tables.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        string scope = "\\\\" + Environment.MachineName + "\\root\\WMI";
        
        // Use the dependency-injected service if available, otherwise create a new instance
        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, scope);
        }
        
        // Fallback to direct instantiation ONLY if the DI container passed a null service
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, scope);
    }
}
