/*
 * Reads the Win32_SystemEnclosure rows from root\CIMV2 and maps only the first into one
 * Win32SystemEnclosure model. Any further rows are discarded. GetData loads the raw objects
 * through GetManagementObjectCollection, copies each property through the WMI helper by WMI name
 * and chosen type, then disposes every returned object. Physical dimensions come back as float,
 * and multi-valued fields such as ChassisTypes and TypeDescriptions as arrays. An empty query
 * makes First throw InvalidOperationException, which reaches the caller unhandled here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// <para>Implements <see cref="IWmiService{Win32SystemEnclosure}"/>.</para>
/// <para>Class <c>Win32SystemEnclosureService</c> groups all the right calls to the services using the WMI library.</para>
/// <para>Service used for <c>Win32_SystemEnclosure</c> table data.</para>
/// </summary>
public class Win32SystemEnclosureService : IWmiService<Win32SystemEnclosure>
{
    /// <summary>
    /// The escaped string "root\\CIMV2" is the scope root\CIMV2 at run time, the same scope the
    /// other Win32 readers use.
    /// </summary>
    private const string WmiTable = "Win32_SystemEnclosure";
    private const string ManagementScope = "root\\CIMV2";
    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="wmiHelper">Service used for retrieving WMI data.</param>
    /// <param name="wmiManagementObjectService">Service used for loading WMI Picker data.</param>
    public Win32SystemEnclosureService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
    {
        // Neither dependency is checked. A null helper surfaces as an error during mapping, and a
        // null loader falls back to a default in GetManagementObjectCollection.
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// Entry point of the retrieval.
    /// <para>Only one relation allowed, meaning that a system account can have only one <c>Win32_SystemEnclosure</c> row. Hence, the class is inside the collector result.</para>
    /// </summary>
    /// <returns>Resulting <c>Win32_SystemEnclosure</c> values, filled in a <see cref="Win32SystemEnclosure"/>.</returns>
    public Win32SystemEnclosure GetData()
    {
        // The collection is held so that every returned object can be disposed afterwards, not
        // only the mapped one.
        var managementObjectCollection = GetManagementObjectCollection();
        // Only the first row is used, in the loader's order. First throws on zero rows, and Cast
        // throws if an element is not a ManagementObject.
        var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
        // Names match WMI exactly, for example "SKU" for Sku and "SMBIOSAssetTag" for
        // SmBiosAssetTag. Depth, Height, Weight and Width are requested as float.
        // CurrentRequiredOrProduced is requested as a signed short. ChassisTypes and
        // ServicePhilosophy are requested as ushort[], and ServiceDescriptions and
        // TypeDescriptions as string[].
        var result = new Win32SystemEnclosure
        {
            AudibleAlarm = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "AudibleAlarm"),
            BreachDescription = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "BreachDescription"),
            CableManagementStrategy = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CableManagementStrategy"),
            Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
            ChassisTypes = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "ChassisTypes"),
            CreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
            CurrentRequiredOrProduced = _wmiHelper.GetSafeValueOrNull<short>(managementObject, "CurrentRequiredOrProduced"),
            Depth = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Depth"),
            Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
            HeatGeneration = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "HeatGeneration"),
            Height = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Height"),
            HotSwappable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "HotSwappable"),
            InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
            LockPresent = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "LockPresent"),
            Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
            Model = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Model"),
            Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
            NumberOfPowerCords = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "NumberOfPowerCords"),
            OtherIdentifyingInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "OtherIdentifyingInfo"),
            PartNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PartNumber"),
            PoweredOn = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PoweredOn"),
            Removable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Removable"),
            Replaceable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Replaceable"),
            SecurityBreach = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SecurityBreach"),
            SecurityStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SecurityStatus"),
            SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
            ServiceDescriptions = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "ServiceDescriptions"),
            ServicePhilosophy = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "ServicePhilosophy"),
            Sku = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SKU"),
            SmBiosAssetTag = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SMBIOSAssetTag"),
            Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
            Tag = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Tag"),
            TypeDescriptions = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "TypeDescriptions"),
            Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version"),
            VisibleAlarm = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "VisibleAlarm"),
            Weight = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Weight"),
            Width = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Width")
        };
        // Every returned object is disposed after its values have been copied. If mapping throws
        // first, this loop is skipped and nothing is disposed.
        foreach (var managementObjectItem in managementObjectCollection)
        {
            managementObjectItem.Dispose();
        }
        // The model reflects only the first enclosure row.
        return result;
    }

    /// <summary>
    /// This service returns results as Management Base Object.
    /// So generic values retrieved must be cast accordingly.
    /// </summary>
    /// <returns>Management Base Objects, with "root\\CIMV2" scope, based on table.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The injected loader is preferred. Without one, the next line builds a default loader for
        // this call only.
        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
        }

        // A new WmiManagementObjectService is created on each call when none was injected.
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
    }
}
