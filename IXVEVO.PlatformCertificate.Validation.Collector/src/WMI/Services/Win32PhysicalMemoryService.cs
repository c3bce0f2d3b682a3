/*
 * Reads every Win32_PhysicalMemory instance from the root\CIMV2 scope and turns each one into a
 * Win32PhysicalMemory model, so one module row yields one entry. GetData gets the raw objects from
 * GetManagementObjectCollection, then copies each property through the WMI helper, using the WMI
 * property name and a chosen CLR type. Each object is disposed as soon as it has been mapped. A
 * query with no rows gives an empty collection, not null. Unlike the single-row readers, nothing
 * is dropped: all rows are kept in enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// <para>Implements <see cref="IWmiService{ICollection&lt;Win32PhysicalMemory&gt;}"/>.</para>
/// <para>Class <c>Win32PhysicalMemoryService</c> groups all the right calls to the WMI library.</para>
/// <para>Service used for <c>Win32_PhysicalMemory</c> table data.</para>
/// </summary>
public class Win32PhysicalMemoryService : IWmiService<ICollection<Win32PhysicalMemory>>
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
    public Win32PhysicalMemoryService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
    {
        // Neither argument is checked. A null helper fails only at the first property read in
        // GetData. A null object service is handled by the fallback in
        // GetManagementObjectCollection.
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// <para>Entry point of the retrieval.</para>
    /// <para>A one to many relationship, meaning that a system account can have multiple <c>Win32_PhysicalMemory</c> records.</para>
    /// </summary>
    /// <returns>Resulting <c>Win32_PhysicalMemory</c> values, filled in <see cref="ICollection&lt;Win32PhysicalMemory&gt;"/>.</returns>
    public ICollection<Win32PhysicalMemory> GetData()
    {
        // The result starts empty and is only appended to, so zero WMI rows yields an empty
        // collection.
        var result = new Collection<Win32PhysicalMemory>();
        var managementObjectCollection = GetManagementObjectCollection();
        // Cast<ManagementObject> throws InvalidCastException if any returned element is a
        // ManagementBaseObject that is not a ManagementObject.
        foreach (var managementObject in managementObjectCollection.Cast<ManagementObject>())
        {
            // Each string argument is the exact WMI property name, and some differ from the model
            // names in casing. Sku reads "SKU" and SmBiosMemoryType reads "SMBIOSMemoryType". The
            // type argument is picked per property, for example ulong for Capacity, ushort for
            // FormFactor and TypeDetail, and bool for the flags.
            result.Add(new Win32PhysicalMemory
            {
                Attributes = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Attributes"),
                BankLabel = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "BankLabel"),
                Capacity = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "Capacity"),
                Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                ConfiguredClockSpeed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ConfiguredClockSpeed"),
                ConfiguredVoltage = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ConfiguredVoltage"),
                CreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
                DataWidth = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "DataWidth"),
                Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                DeviceLocator = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DeviceLocator"),
                FormFactor = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "FormFactor"),
                HotSwappable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "HotSwappable"),
                InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
                InterleaveDataDepth = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "InterleaveDataDepth"),
                InterleavePosition = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "InterleavePosition"),
                Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
                MaxVoltage = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MaxVoltage"),
                MemoryType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "MemoryType"),
                MinVoltage = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MinVoltage"),
                Model = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Model"),
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                OtherIdentifyingInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "OtherIdentifyingInfo"),
                PartNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PartNumber"),
                PositionInRow = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "PositionInRow"),
                PoweredOn = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PoweredOn"),
                Removable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Removable"),
                Replaceable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Replaceable"),
                SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
                Sku = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SKU"),
                SmBiosMemoryType = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "SMBIOSMemoryType"),
                Speed = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "Speed"),
                Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
                Tag = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Tag"),
                TotalWidth = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "TotalWidth"),
                TypeDetail = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "TypeDetail"),
                Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version")
            });
            // Disposal comes after the initializer, once every value has been copied into the
            // model. If a property read throws, this object and the rows not yet visited are not
            // disposed.
            managementObject.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Returns the raw rows for WmiTable in ManagementScope, preferring the injected loader.
    /// </summary>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
        }

        // Without an injected loader, a new WmiManagementObjectService is created on every call.
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, ManagementScope);
    }

    /// <summary>
    /// The table name and scope are fixed, so the query always targets Win32_PhysicalMemory under
    /// root\CIMV2.
    /// </summary>
    private const string WmiTable = "Win32_PhysicalMemory";
    private const string ManagementScope = "root\\CIMV2";
}
