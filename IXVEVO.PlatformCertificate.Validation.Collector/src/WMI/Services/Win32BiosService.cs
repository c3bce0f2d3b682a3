/*
 * Captures the first Win32_BIOS instance from the root\CIMV2 WMI namespace as a Win32Bios model.
 * GetData gets the instances from GetManagementObjectCollection, which falls back to a new
 * WmiManagementObjectService when no service was injected. It reads each property through the
 * injected IWmiHelper in one object initializer, then disposes all returned objects. Each call
 * runs a new query; nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    public class Win32BiosService : IWmiService<Win32Bios>
    {
        /// <summary>
        /// Must be non-null: GetData uses it for every property, and the constructor substitutes no
        /// default.
        /// </summary>
        private readonly IWmiHelper _wmiHelper;

        private const string WmiTable = "Win32_BIOS";
        /// <summary>
        /// May be null; GetManagementObjectCollection then creates a service per call.
        /// </summary>
        private readonly IWmiManagementObjectService _wmiManagementObjectService;

        public Win32BiosService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService)
        {
            _wmiHelper = wmiHelper;
            _wmiManagementObjectService = wmiManagementObjectService;
        }

        public Win32Bios GetData()
        {
            var managementObjectCollection = GetManagementObjectCollection();
            // Throws InvalidOperationException when the query returns nothing, and
            // InvalidCastException if the first element is not a ManagementObject. Only the first
            // BIOS instance is read.
            var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
            // WMI names keep their own capitalisation, for example BIOSVersion to BiosVersion,
            // SMBIOSBIOSVersion to SmBiosBiosVersion, OtherTargetOS to OtherTargetOs and
            // SoftwareElementID to SoftwareElementId. Type arguments follow the CIM types: byte
            // for the embedded controller and system BIOS version parts, ushort for the SMBIOS
            // versions and enumerated fields, ushort[] for BiosCharacteristics, and string[] for
            // BIOSVersion and ListOfLanguages.
            var data = new Win32Bios
            {
                BiosCharacteristics = _wmiHelper.GetSafeValueOrNull<ushort[]>(managementObject, "BiosCharacteristics"),
                BiosVersion = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "BIOSVersion"),
                BuildNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "BuildNumber"),
                Caption = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Caption"),
                CodeSet = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CodeSet"),
                CurrentLanguage = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "CurrentLanguage"),
                Description = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Description"),
                EmbeddedControllerMajorVersion =
                    _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "EmbeddedControllerMajorVersion"),
                EmbeddedControllerMinorVersion =
                    _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "EmbeddedControllerMinorVersion"),
                IdentificationCode = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "IdentificationCode"),
                InstallableLanguages = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "InstallableLanguages"),
                InstallDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InstallDate"),
                LanguageEdition = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "LanguageEdition"),
                ListOfLanguages = _wmiHelper.GetSafeValueOrNull<string[]>(managementObject, "ListOfLanguages"),
                Manufacturer = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Manufacturer"),
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                OtherTargetOs = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "OtherTargetOS"),
                PrimaryBios = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "PrimaryBIOS"),
                ReleaseDate = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ReleaseDate"),
                SerialNumber = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SerialNumber"),
                SmBiosBiosVersion = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SMBIOSBIOSVersion"),
                SmBiosMajorVersion = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SMBIOSMajorVersion"),
                SmBiosMinorVersion = _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SMBIOSMinorVersion"),
                SmBiosPresent = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "SMBIOSPresent"),
                SoftwareElementId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SoftwareElementID"),
                SoftwareElementState =
                    _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "SoftwareElementState"),
                Status = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Status"),
                SystemBiosMajorVersion =
                    _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "SystemBiosMajorVersion"),
                SystemBiosMinorVersion =
                    _wmiHelper.GetSafeValueOrNull<byte>(managementObject, "SystemBiosMinorVersion"),
                TargetOperatingSystem =
                    _wmiHelper.GetSafeValueOrNull<ushort>(managementObject, "TargetOperatingSystem"),
                Version = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Version")
            };
            // Runs only after the initializer has read every value, and also disposes any
            // instances beyond the first.
            foreach (var managementObj in managementObjectCollection)
            {
                managementObj.Dispose();
            }
            return data;
        }

        /// <summary>
        /// Both branches issue the same query for Win32_BIOS under root\CIMV2; they differ only in
        /// which service instance runs it.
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
