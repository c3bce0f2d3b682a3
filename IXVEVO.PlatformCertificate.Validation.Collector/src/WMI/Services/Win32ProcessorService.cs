/*
 * Reads the Win32_Processor rows from root\CIMV2 but maps only the first into a single
 * Win32Processor. On a machine reporting two processor rows, the second is read from WMI and then
 * discarded. GetData keeps the whole collection so it can dispose every returned object after
 * mapping, not just the one it used. An empty result makes First throw InvalidOperationException,
 * which propagates to the caller. Win32DataService wraps such errors in a ManagementException.
 * Properties are copied through the WMI helper by WMI name and chosen type, including the
 * ProcessorUpgradeMethod type from the Constants namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// <para>Implements <see cref="IWmiService{Win32Processor}"/>.</para>
/// <para>Class <c>Win32ProcessorService</c> groups all the right calls to the services using the WMI library.</para>
/// <para>Service used for <c>Win32_Processor</c> table data.</para>
/// </summary>
public class Win32ProcessorService : IWmiService<Win32Processor>
{
    /// <summary>
    /// Service used for getting WMI calls results.
    /// </summary>
    private readonly IWmiHelper _wmiHelper;

    /// <summary>
    /// Service used for loading WMI Picker data.
    /// </summary>
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="wmiHelper">Service used for retrieving WMI data.</param>
    /// <param name="wmiManagementObjectService">Service used for loading WMI Picker data.</param>
    public Win32ProcessorService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
    {
        // No null checks are made. A null helper fails at the first property read, while a null
        // loader is handled in GetManagementObjectCollection.
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// Entry point of the retrieval.
    /// <para>Only one relation allowed, meaning that a system account can have only one <c>Win32_Processor</c> row. Hence, the class is inside the collector result.</para>
    /// </summary>
    /// <returns>Resulting <c>Win32_Processor</c> values, filled in a <see cref="Win32Processor"/>.</returns>
    public Win32Processor GetData()
    {
        // The collection is kept in a variable because the loop below must dispose every element,
        // including the rows that are never mapped.
        var managementObjectCollection = GetManagementObjectCollection();
        // Which processor row is used depends on the order the loader returns them. First throws
        // on an empty collection, and Cast throws if an element is not a ManagementObject.
        var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
        // Property names follow WMI exactly. Examples are "DeviceID", "PNPDeviceID",
        // "VMMonitorModeExtensions" and the singular "NumberOfEnabledCore". Array-valued
        // properties such as PowerManagementCapabilities are requested as ushort[]. UpgradeMethod
        // is requested directly as ProcessorUpgradeMethod rather than as a raw number.
        var result = new Win32Processor
        {
            AddressWidth = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "AddressWidth"),
            Architecture = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Architecture"),
            AssetTag = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "AssetTag"),
            Availability = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Availability"),
            Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
            Characteristics = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Characteristics"),
            ConfigManagerErrorCode = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ConfigManagerErrorCode"),
            ConfigManagerUserConfig = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "ConfigManagerUserConfig"),
            CpuStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "CpuStatus"),
            CreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
            CurrentClockSpeed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentClockSpeed"),
            CurrentVoltage = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "CurrentVoltage"),
            DataWidth = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "DataWidth"),
            Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
            DeviceId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DeviceID"),
            ErrorCleared = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "ErrorCleared"),
            ErrorDescription = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ErrorDescription"),
            ExtClock = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ExtClock"),
            Family = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Family"),
            InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
            L2CacheSize = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "L2CacheSize"),
            L2CacheSpeed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "L2CacheSpeed"),
            L3CacheSize = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "L3CacheSize"),
            L3CacheSpeed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "L3CacheSpeed"),
            LastErrorCode = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "LastErrorCode"),
            Level = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Level"),
            LoadPercentage = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "LoadPercentage"),
            Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
            MaxClockSpeed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MaxClockSpeed"),
            Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
            NumberOfCores = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfCores"),
            NumberOfEnabledCore = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfEnabledCore"),
            NumberOfLogicalProcessors = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfLogicalProcessors"),
            OtherFamilyDescription = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "OtherFamilyDescription"),
            PartNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PartNumber"),
            PnpDeviceId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PNPDeviceID"),
            PowerManagementCapabilities = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "PowerManagementCapabilities"),
            PowerManagementSupported = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PowerManagementSupported"),
            ProcessorId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ProcessorId"),
            ProcessorType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ProcessorType"),
            Revision = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Revision"),
            Role = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Role"),
            SecondLevelAddressTranslationExtensions = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "SecondLevelAddressTranslationExtensions"),
            SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
            SocketDesignation = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SocketDesignation"),
            Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
            StatusInfo = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "StatusInfo"),
            Stepping = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Stepping"),
            SystemCreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemCreationClassName"),
            SystemName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemName"),
            ThreadCount = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ThreadCount"),
            UniqueId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "UniqueId"),
            UpgradeMethod = _wmiHelper.GetSafeValueOrNull<ProcessorUpgradeMethod>(managementObject, "UpgradeMethod"),
            Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version"),
            VirtualizationFirmwareEnabled = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "VirtualizationFirmwareEnabled"),
            VmMonitorModeExtensions = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "VMMonitorModeExtensions"),
            VoltageCaps = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "VoltageCaps")
        };
        // Disposal runs after the initializer, so every value is already copied. If a property
        // read throws, none of the returned objects are disposed.
        foreach (var managementObjectItem in managementObjectCollection)
        {
            managementObjectItem.Dispose();
        }
        // The returned model holds only the first row's values.
        return result;
    }

    /// <summary>
    /// This service returns results as Management Base Object.
    /// So generic values retrieved must be cast accordingly.
    /// </summary>
    /// <returns>Management Base Objects, with default scope, based on table.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The injected loader is used when present, otherwise a new default one is built below.
        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
        }

        // This fallback builds a new WmiManagementObjectService on each call.
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
    }

    /// <summary>
    /// The table and scope are fixed, so this reader always queries Win32_Processor under
    /// root\CIMV2.
    /// </summary>
    private const string WmiTable = "Win32_Processor";
    private const string ManagementScope = "root\\CIMV2";
}
