/*
 * Produces a Win32ComputerSystemProduct model from the first Win32_ComputerSystemProduct instance
 * in root\CIMV2. It reads eight string properties through IWmiHelper and disposes the returned
 * objects afterwards. Both dependencies are optional: the constructor substitutes a new WmiHelper
 * and a new WmiManagementObjectService for any null argument.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    public class Win32ComputerSystemProductService : IWmiService<Win32ComputerSystemProduct>
    {
        private readonly IWmiHelper _wmiHelper;

        private const string WmiTable = "Win32_ComputerSystemProduct";
        private readonly IWmiManagementObjectService _wmiManagementObjectService;

        public Win32ComputerSystemProductService(IWmiHelper wmiHelper = null, IWmiManagementObjectService wmiManagementObjectService = null)
        {
            _wmiHelper = wmiHelper ?? new WmiHelper();
            _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
        }

        public Win32ComputerSystemProduct GetData()
        {
            var managementObjectCollection = GetManagementObjectCollection();
            // Throws if the query returns no instance; only the first instance is read.
            var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
            
            // Every property here is a string. Note that the WMI names SKUNumber and UUID map to
            // SkuNumber and Uuid.
            var data = new Win32ComputerSystemProduct
            {
                Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                IdentifyingNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "IdentifyingNumber"),
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                SkuNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SKUNumber"),
                Vendor = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Vendor"),
                Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version"),
                Uuid = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "UUID")
            };

            // Runs only after the model is filled, because the values are read from
            // managementObject.
            foreach (var managementObj in managementObjectCollection)
            {
                managementObj.Dispose();
            }

            return data;
        }

        /// <summary>
        /// Returns the instances of Win32_ComputerSystemProduct under root\CIMV2 from the
        /// configured service.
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
