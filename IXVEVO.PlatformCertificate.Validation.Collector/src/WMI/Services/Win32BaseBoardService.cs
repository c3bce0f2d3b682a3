/*
 * Builds a Win32BaseBoard model from the first Win32_BaseBoard instance in the root\CIMV2 WMI
 * namespace. GetData fetches the instances through GetManagementObjectCollection, which uses the
 * injected object service or creates a WmiManagementObjectService when none was given. It copies
 * each property through IWmiHelper, then disposes every returned object. The model has to be
 * filled before that disposal, because its values are read from the live objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    public class Win32BaseBoardService : IWmiService<Win32BaseBoard>
    {
        /// <summary>
        /// Required: GetData calls it without a null check, whereas the object service has a
        /// fallback.
        /// </summary>
        private readonly IWmiHelper _wmiHelper;

        private const string WmiTable = "Win32_BaseBoard";
        private readonly IWmiManagementObjectService _wmiManagementObjectService;

        public Win32BaseBoardService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
        {
            _wmiHelper = wmiHelper;
            _wmiManagementObjectService = wmiManagementObjectService;
        }

        public Win32BaseBoard GetData()
        {
            var managementObjectCollection = GetManagementObjectCollection();
            // First throws InvalidOperationException if the query returns no instance, and the
            // cast throws if the first element is not a ManagementObject. Any further boards are
            // ignored.
            var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
            // Each string is the WMI property name, whose casing differs from the model in places
            // such as SKU mapping to Sku. Each type argument follows the property's CIM type, such
            // as float for the dimension fields and string[] for ConfigOptions.
            var data = new Win32BaseBoard
            {
                Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                ConfigOptions = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "ConfigOptions"),
                CreationClassName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CreationClassName"),
                Depth = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Depth"),
                Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                Height = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Height"),
                HostingBoard = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "HostingBoard"),
                HotSwappable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "HotSwappable"),
                InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
                Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
                Model = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Model"),
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                OtherIdentifyingInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "OtherIdentifyingInfo"),
                PartNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PartNumber"),
                PoweredOn = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PoweredOn"),
                Product = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Product"),
                Removable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Removable"),
                Replaceable = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "Replaceable"),
                RequirementsDescription = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "RequirementsDescription"),
                RequiresDaughterBoard = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "RequiresDaughterBoard"),
                SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
                Sku = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SKU"),
                SlotLayout = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SlotLayout"),
                SpecialRequirements = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "SpecialRequirements"),
                Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
                Tag = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Tag"),
                Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version"),
                Weight = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Weight"),
                Width = _wmiHelper.GetSafeValueOrNull<float>(managementObject, "Width")
            };
            // Disposes every returned object, including any beyond the first that were never read.
            // managementObject is not used after the initializer.
            foreach (var managementObj in managementObjectCollection)
            {
                managementObj.Dispose();
            }
            return data;
        }

        /// <summary>
        /// A null service at construction is not an error: each call then builds a fresh
        /// WmiManagementObjectService for the same class and scope.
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
