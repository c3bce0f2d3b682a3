/*
 * Captures the first Win32_ComputerSystem instance from root\CIMV2 as a Win32ComputerSystem model.
 * GetData obtains instances through GetManagementObjectCollection and reads every property with
 * the injected IWmiHelper in a single object initializer. It then disposes all returned objects
 * before returning the model. The object service may be omitted and is then replaced per call by a
 * new WmiManagementObjectService; the helper has no such default. Nothing is cached, so each
 * GetData call runs a fresh WMI query.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    /// <summary>
    /// Implements IWmiService&lt;Win32ComputerSystem&gt;, exposing the query only through GetData.
    /// </summary>
    public class Win32ComputerSystemService : IWmiService<Win32ComputerSystem>
    {
        /// <summary>
        /// Must be non-null: GetData dereferences it once per property, and the constructor does
        /// not substitute a default.
        /// </summary>
        private readonly IWmiHelper _wmiHelper;

        /// <summary>
        /// The WMI class name passed to the query; together with the root\CIMV2 scope it selects
        /// which instances come back.
        /// </summary>
        private const string WmiTable = "Win32_ComputerSystem";
        /// <summary>
        /// May be null, in which case GetManagementObjectCollection creates a service on each call.
        /// </summary>
        private readonly IWmiManagementObjectService _wmiManagementObjectService;

        /// <summary>
        /// Stores both arguments as given, without validation.
        /// </summary>
        public Win32ComputerSystemService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
        {
            _wmiHelper = wmiHelper;
            _wmiManagementObjectService = wmiManagementObjectService;
        }

        public Win32ComputerSystem GetData()
        {
            // Fetched once so that the same collection can be both read and then disposed.
            var managementObjectCollection = GetManagementObjectCollection();
            // Win32_ComputerSystem normally has one instance per machine. First throws
            // InvalidOperationException for an empty collection, and the cast throws
            // InvalidCastException for an element that is not a ManagementObject.
            var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
            // Type arguments follow each CIM type: ushort for uint16 status and enumeration fields
            // such as DomainRole or PCSystemType, short for CurrentTimeZone, ResetCount and
            // ResetLimit, long for PauseAfterReset, uint for processor counts, ulong for
            // TotalPhysicalMemory, byte for SystemStartupSetting, and arrays for multi-valued
            // properties like BootStatus, OEMLogoBitmap and Roles. Name strings keep WMI
            // capitalisation, for example DNSHostName to DnsHostName. A changed type argument or
            // name must still match both the WMI schema and the model property.
            var data = new Win32ComputerSystem
            {
                AdminPasswordStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "AdminPasswordStatus"),
                AutomaticManagedPagefile = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "AutomaticManagedPagefile"),
                AutomaticResetBootOption = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "AutomaticResetBootOption"),
                AutomaticResetCapability = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "AutomaticResetCapability"),
                BootOptionOnLimit = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "BootOptionOnLimit"),
                BootOptionOnWatchDog = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "BootOptionOnWatchDog"),
                BootRomSupported = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "BootROMSupported"),
                BootupState = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "BootupState"),
                BootStatus = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "BootStatus"),
                Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                ChassisBootupState = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ChassisBootupState"),
                ChassisSkuNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ChassisSKUNumber"),
                CreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
                CurrentTimeZone = _wmiHelper.GetSafeValueOrNull<short>(managementObject, "CurrentTimeZone"),
                DaylightInEffect = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "DaylightInEffect"),
                Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                DnsHostName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "DNSHostName"),
                Domain = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Domain"),
                DomainRole = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "DomainRole"),
                EnableDaylightSavingsTime = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "EnableDaylightSavingsTime"),
                FrontPanelResetStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "FrontPanelResetStatus"),
                HypervisorPresent = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "HypervisorPresent"),
                InfraredSupported = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "InfraredSupported"),
                InitialLoadInfo = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "InitialLoadInfo"),
                InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
                KeyboardPasswordStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "KeyboardPasswordStatus"),
                LastLoadInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "LastLoadInfo"),
                Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
                Model = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Model"),
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                NameFormat = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "NameFormat"),
                NetworkServerModeEnabled = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "NetworkServerModeEnabled"),
                NumberOfLogicalProcessors = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfLogicalProcessors"),
                NumberOfProcessors = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "NumberOfProcessors"),
                OemLogoBitmap = _wmiHelper.GetSafeValueOrNull<byte[]>(managementObject, "OEMLogoBitmap"),
                OemStringArray = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "OEMStringArray"),
                PartOfDomain = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PartOfDomain"),
                PauseAfterReset = _wmiHelper.GetSafeValueOrNull<long>(managementObject, "PauseAfterReset"),
                PcSystemType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PCSystemType"),
                PcSystemTypeEx = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PCSystemTypeEx"),
                PowerManagementCapabilities = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "PowerManagementCapabilities"),
                PowerManagementSupported = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PowerManagementSupported"),
                PowerOnPasswordStatus = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PowerOnPasswordStatus"),
                PowerState = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PowerState"),
                PowerSupplyState = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "PowerSupplyState"),
                PrimaryOwnerContact = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PrimaryOwnerContact"),
                PrimaryOwnerName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PrimaryOwnerName"),
                ResetCapability = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ResetCapability"),
                ResetCount = _wmiHelper.GetSafeValueOrNull<short>(managementObject, "ResetCount"),
                ResetLimit = _wmiHelper.GetSafeValueOrNull<short>(managementObject, "ResetLimit"),
                Roles = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "Roles"),
                Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
                SupportContactDescription = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "SupportContactDescription"),
                SystemFamily = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemFamily"),
                SystemSkuNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemSKUNumber"),
                SystemStartupDelay = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SystemStartupDelay"),
                SystemStartupOptions = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "SystemStartupOptions"),
                SystemStartupSetting = _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "SystemStartupSetting"),
                SystemType = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SystemType"),
                ThermalState = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "ThermalState"),
                TotalPhysicalMemory = _wmiHelper.GetSafeValueOrNull<ulong>(managementObject, "TotalPhysicalMemory"),
                UserName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "UserName"),
                WakeUpType = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "WakeUpType"),
                Workgroup = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Workgroup")
            };
            // Disposes every instance, including any beyond the first, once the initializer has
            // finished reading managementObject.
            foreach (var managementObj in managementObjectCollection)
            {
                managementObj.Dispose();
            }
            return data;
        }

        /// <summary>
        /// Both branches query the same class and scope. The fallback creates a fresh service
        /// whenever none was injected, so callers that passed null pay for that construction on
        /// every GetData.
        /// </summary>
        private ICollection<ManagementBaseObject> GetManagementObjectCollection()
        {
            if (_wmiManagementObjectService != null)
            {
                return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, "root\\CIMV2");
            }
            return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(WmiTable, "root\\CIMV2");
        }
    }
}
