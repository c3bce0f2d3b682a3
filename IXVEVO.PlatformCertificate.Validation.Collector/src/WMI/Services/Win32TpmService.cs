using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// <para>Implements <see cref="IWmiService{Win32Tpm}"/>.</para>
/// <para>Class <c>Win32TpmService</c> groups all the right calls to the services using the WMI library.</para>
/// <para>Service used for <c>Win32_Tpm</c> table data.</para>
/// </summary>
public class Win32TpmService : IWmiService<Win32Tpm>
{
    /// <summary>
    /// Public, unlike the other services, so callers can refer to the table name.
    /// </summary>
    public const string WmiTable = "Win32_Tpm";
    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;
    private readonly IAdminWrapperService _adminWrapperService;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="wmiHelper">Service used for getting WMI calls.</param>
    /// <param name="wmiManagementObjectService">Service used for loading WMI Picker data.</param>
    /// <param name="adminWrapperService">Service used for determining whether the current user is administrator or not.</param>
    public Win32TpmService(IWmiHelper wmiHelper = null, IWmiManagementObjectService wmiManagementObjectService = null, IAdminWrapperService adminWrapperService = null)
    {
        // Every dependency has a default, so the service can be built with no arguments.
        _wmiHelper = wmiHelper ?? new WmiHelper();
        _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
        _adminWrapperService = adminWrapperService ?? new AdminWrapperService();
    }

    /// <summary>
    /// <para>Entry point of the retrieval.</para>
    /// <para>Only one relation allowed, meaning that a system account can have only one <c>Win32_Tpm</c> row. Hence, the class is inside the collector result.</para>
    /// </summary>
    /// <returns>Resulting <c>Win32_Tpm</c> values, filled in a <see cref="Win32Tpm"/>.</returns>
    public Win32Tpm GetData()
    {
        // Starts from Win32Tpm.Empty. Any non-authorization failure leaves this value as the
        // result.
        var result = Win32Tpm.Empty;
        try
        {
            // The TPM namespace needs elevation. Checking first makes a non-admin run fail with a
            // clear error instead of a WMI access failure.
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }
            // The query only runs once the admin check has passed.
            var managementObjectCollection = GetManagementObjectCollection();
            // An empty result throws here. The broad catch below turns that into a logged warning
            // and the Empty result.
            var managementObject = managementObjectCollection.Cast<ManagementObject>().First();
            // The three _InitialValue properties are read by their WMI names, which include the
            // underscore.
            result = new Win32Tpm
            {
                IsActivatedInitialValue = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsActivated_InitialValue"),
                IsEnabledInitialValue = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsEnabled_InitialValue"),
                IsOwnedInitialValue = _wmiHelper.GetSafeValueOrNull<bool>(managementObject, "IsOwned_InitialValue"),
                SpecVersion = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "SpecVersion"),
                ManufacturerVersion = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ManufacturerVersion"),
                ManufacturerVersionInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "ManufacturerVersionInfo"),
                ManufacturerId = _wmiHelper.GetSafeValueOrNull<uint>(managementObject, "ManufacturerId"),
                PhysicalPresenceVersionInfo = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PhysicalPresenceVersionInfo")
            };
            // Disposal is inside the try block, so a failure during mapping skips it and falls
            // through to the warning path.
            foreach (var managementObjectItem in managementObjectCollection)
            {
                managementObjectItem.Dispose();
            }
        }
        catch (UnauthorizedAccessException)
        {
            // Rethrown unchanged so the missing-elevation error reaches the caller and is not
            // turned into the Empty result.
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure is only logged. The caller cannot tell a failed read from a device
            // that reported no TPM data.
            Log.Warning("Error while getting {WmiTable} data. Reason: {Message}", WmiTable, ex.Message);
        }
        return result;
    }

    /// <summary>
    /// This service returns results as Management Base Object.
    /// So generic values retrieved must be cast accordingly.
    /// </summary>
    /// <returns>Management Base Objects, with Special Security scope, based on table.</returns>
    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The TPM class is in its own namespace under the local machine, not in root\CIMV2 like
        // the other tables.
        const string ManagementScopeSpecial = "\\\\.\\root\\cimv2\\Security\\MicrosoftTpm";
        return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(WmiTable, ManagementScopeSpecial);
    }
}
