/*
 * Reads the Win32_VideoController instances in root\CIMV2 whose PNPDeviceID begins with PCI\ and
 * turns each into a Win32VideoController model. GetData asks GetManagementObjectCollection for the
 * raw objects. That method uses the injected IWmiManagementObjectService or, when none was given,
 * a fresh WmiManagementObjectService. Every property is then read through the injected IWmiHelper,
 * so type conversion and the handling of missing values live there. Each raw object is disposed
 * once its model is built, and each call returns a new collection, which is empty when no adapter
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    /// <summary>
    ///     Implementation of IWmiService for Win32_VideoController class
    /// </summary>
    public class Win32VideoControllerService : IWmiService<ICollection<Win32VideoController>>
    {
        /// <summary>
        ///     The constructor for Win32VideoControllerService
        /// </summary>
        /// <param name="wmiHelper">IWmiHelper object</param>
        /// <param name="wmiManagementObjectService">IWmiManagementObjectService object</param>
        public Win32VideoControllerService(IWmiHelper wmiHelper, 
            IWmiManagementObjectService wmiManagementObjectService)
        {
            // Stored without a null check; GetData calls it once per property of every instance,
            // so it must be set whenever the query can return results.
            _wmiHelper = wmiHelper;
            // May be null: GetManagementObjectCollection checks it on each call and then falls
            // back to a new WmiManagementObjectService.
            _wmiManagementObjectService = wmiManagementObjectService;
        }
        
        /// <inheritdoc cref="IWmiService{T}.GetData" />
        public ICollection<Win32VideoController> GetData()
        {
            // A new collection on each call, so results are never shared between calls; with no
            // matching adapters it is returned empty rather than null.
            var win32VideoController = new Collection<Win32VideoController>();
            // Typing the range variable as ManagementObject makes the query cast each
            // ManagementBaseObject, which GetSafeValueOrNull needs; an element of any other type
            // throws InvalidCastException here.
            foreach (var managementObject in from ManagementObject managementObject in GetManagementObjectCollection() select managementObject)
            {
                // Property names are the WMI names, whose casing differs from the model's in
                // places (AdapterDACType, ICMIntent, PNPDeviceID). GetSafeValueOrNull returns
                // default(T) for a null value, so unset numeric and Boolean properties arrive as 0
                // or false rather than null, while unset strings and arrays arrive as null. For
                // example, an adapter that reports no AdapterRAM yields AdapterRam 0. Each
                // requested type must match the boxed WMI type exactly, because the helper unboxes
                // with a direct cast.
                win32VideoController.Add(new Win32VideoController
                {
                    AcceleratorCapabilities= _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "AcceleratorCapabilities"),
                    AdapterCompatibility= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "AdapterCompatibility"),
                    AdapterDacType= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "AdapterDACType"),
                    AdapterRam= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "AdapterRAM"),
                    Availability= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "Availability"),
                    CapabilityDescriptions= _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "CapabilityDescriptions"),
                    Caption= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                    ColorTableEntries= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ColorTableEntries"),
                    ConfigManagerErrorCode= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ConfigManagerErrorCode"),
                    ConfigManagerUserConfig= _wmiHelper.GetSafeValueOrNull<Boolean>(managementObject, "ConfigManagerUserConfig"),
                    CreationClassName= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
                    CurrentBitsPerPixel= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentBitsPerPixel"),
                    CurrentHorizontalResolution= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentHorizontalResolution"),
                    CurrentNumberOfColors= _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "CurrentNumberOfColors"),
                    CurrentNumberOfColumns= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentNumberOfColumns"),
                    CurrentNumberOfRows= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentNumberOfRows"),
                    CurrentRefreshRate= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentRefreshRate"),
                    CurrentScanMode= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "CurrentScanMode"),
                    CurrentVerticalResolution= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "CurrentVerticalResolution"),
                    Description= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                    DeviceId= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DeviceID"),
                    DeviceSpecificPens= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "DeviceSpecificPens"),
                    DitherType= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "DitherType"),
                    DriverDate= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DriverDate"),
                    DriverVersion= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DriverVersion"),
                    ErrorCleared= _wmiHelper.GetSafeValueOrNull<Boolean>(managementObject, "ErrorCleared"),
                    ErrorDescription= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ErrorDescription"),
                    IcmIntent= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ICMIntent"),
                    IcmMethod= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ICMMethod"),
                    InfFilename= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InfFilename"),
                    InfSection= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InfSection"),
                    InstallDate= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
                    InstalledDisplayDrivers= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstalledDisplayDrivers"),
                    LastErrorCode= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "LastErrorCode"),
                    MaxMemorySupported= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MaxMemorySupported"),
                    MaxNumberControlled= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MaxNumberControlled"),
                    MaxRefreshRate= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MaxRefreshRate"),
                    MinRefreshRate= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "MinRefreshRate"),
                    Monochrome= _wmiHelper.GetSafeValueOrNull<Boolean>(managementObject, "Monochrome"),
                    Name= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                    NumberOfColorPlanes= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "NumberOfColorPlanes"),
                    NumberOfVideoPages= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfVideoPages"),
                    PnpDeviceId= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PNPDeviceID"),
                    PowerManagementCapabilities= _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "PowerManagementCapabilities"),
                    PowerManagementSupported= _wmiHelper.GetSafeValueOrNull<Boolean>(managementObject, "PowerManagementSupported"),
                    ProtocolSupported= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ProtocolSupported"),
                    ReservedSystemPaletteEntries= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ReservedSystemPaletteEntries"),
                    SpecificationVersion= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "SpecificationVersion"),
                    Status= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
                    StatusInfo= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "StatusInfo"),
                    SystemCreationClassName= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemCreationClassName"),
                    SystemName= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemName"),
                    SystemPaletteEntries= _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "SystemPaletteEntries"),
                    TimeOfLastReset= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "TimeOfLastReset"),
                    VideoArchitecture= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "VideoArchitecture"),
                    VideoMemoryType= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "VideoMemoryType"),
                    VideoMode= _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "VideoMode"),
                    VideoModeDescription= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "VideoModeDescription"),
                    VideoProcessor= _wmiHelper.GetSafeValueOrNull<string>(managementObject, "VideoProcessor")
                });
                // Disposed only after the initializer has read every property, since each helper
                // call reads through this object.
                managementObject.Dispose();
            }
            return win32VideoController;
        }
        
        private ICollection<ManagementBaseObject> GetManagementObjectCollection()
        {
            // Passed as the class name, so WmiManagementObjectService prepends SELECT * FROM and
            // the WHERE clause rides along, giving SELECT * FROM Win32_VideoController WHERE
            // PNPDeviceID LIKE 'PCI\\%'. The verbatim string keeps both backslashes and the line
            // break. WQL reads the doubled backslash as one literal backslash, so only IDs
            // starting with PCI\ match, and an ID with any other bus prefix is skipped. An
            // injected service receives this same string and has to treat it the same way.
            var query=@"Win32_VideoController WHERE 
                      PNPDeviceID LIKE 'PCI\\%'";
            // Checked on every call rather than in the constructor, so a null injection falls back
            // to a default service that queries the local machine.
            if (_wmiManagementObjectService != null)
                return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(query, "root\\CIMV2");
            
            // A fresh service per call; it has no fields, so nothing is lost between calls.
            var managementObjectService = new WmiManagementObjectService();
            // The scope is root\CIMV2 once C# unescapes the doubled backslash.
            return managementObjectService.GetManagementBaseObjectsWithScope(query, "root\\CIMV2");
        }

        #region Fields
        private readonly IWmiHelper _wmiHelper;
        private readonly IWmiManagementObjectService _wmiManagementObjectService;
        #endregion
    }
}
