/*
 * Lists the machine's PCI network adapters from MSFT_NetAdapter and returns one
 * MicrosoftNetworkAdapter per distinct device ID and permanent address. The WMI query already
 * limits rows to PCI device IDs with a non-empty permanent address. GetData then drops rows whose
 * PNP device ID is blank or that the PNP device service reports as removable, and keeps only the
 * first row seen for each ID-and-address pair. Every WMI object is disposed, whether its row is
 * kept or skipped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service that provides access to Microsoft network adapter information through WMI.
/// </summary>
public class MicrosoftNetworkAdapterService : IWmiService<ICollection<MicrosoftNetworkAdapter>>
{
    private readonly IWmiHelper _wmiHelper;
    private readonly IPnpDeviceService _pnpDeviceService;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;

    public MicrosoftNetworkAdapterService(
        IWmiHelper wmiHelper,
        IPnpDeviceService pnpDeviceService,
        IWmiManagementObjectService? wmiManagementObjectService = null)
    {
        _wmiHelper = wmiHelper;
        _pnpDeviceService = pnpDeviceService;
        _wmiManagementObjectService = wmiManagementObjectService;
    }

    /// <summary>
    /// Collects network adapter information from Microsoft's StandardCimv2 namespace.
    /// </summary>
    /// <returns>Collection of network adapter information.</returns>
    public ICollection<MicrosoftNetworkAdapter> GetData()
    {
        Collection<MicrosoftNetworkAdapter> microsoftNetworkAdapters = new();
        // Keys compare without regard to case, so two rows whose device ID or address differ only
        // in letter case count as one adapter.
        Dictionary<string, MicrosoftNetworkAdapter> deviceCandidates = new(System.StringComparer.OrdinalIgnoreCase);

        foreach (ManagementObject managementObject in GetManagementObjectCollection().Cast<ManagementObject>())
        {
            string pnpDeviceId = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PNPDeviceID");

            // Skipped rows are disposed before continue, so they are released just like kept rows.
            if (string.IsNullOrWhiteSpace(pnpDeviceId) || _pnpDeviceService.IsDeviceRemovable(pnpDeviceId))
            {
                managementObject.Dispose();
                continue;
            }

            string? permanentAddress = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "PermanentAddress");
            
            MicrosoftNetworkAdapter adapter = new()
            {
                Name = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "Name"),
                PermanentAddress = permanentAddress,
                PnpDeviceId = pnpDeviceId,
                InterfaceName = _wmiHelper.GetSafeValueOrNull<string>(managementObject, "InterfaceName"),
                InterfaceType = _wmiHelper.GetSafeValueOrNull<uint?>(managementObject, "InterfaceType")
            };

            // The key joins ID and address with a pipe; an ID X with address 001122334455 gives
            // "X|001122334455", and any later row with the same pair is dropped because only the
            // first is stored.
            string dedupeKey = $"{pnpDeviceId}|{permanentAddress}";

            if (!deviceCandidates.ContainsKey(dedupeKey))
            {
                deviceCandidates[dedupeKey] = adapter;
            }

            managementObject.Dispose();
        }

        foreach (MicrosoftNetworkAdapter adapter in deviceCandidates.Values)
        {
            microsoftNetworkAdapters.Add(adapter);
        }

        return microsoftNetworkAdapters;
    }

    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        // The WHERE clause travels with the class name in the table argument; in WQL the doubled
        // backslash stands for one literal backslash, so the pattern matches IDs beginning with
        // PCI\.
        string query =
            @"MSFT_NetAdapter WHERE 
                      PNPDeviceID LIKE 'PCI\\%' AND 
                      PermanentAddress IS NOT NULL AND PermanentAddress <> ''";
        
        // Use the dependency-injected service if available, otherwise create a new instance
        if (_wmiManagementObjectService != null)
        {
            // The scope is the relative namespace root\StandardCimv2 with no machine name in
            // front, unlike the scopes of the Storage services.
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(query ?? string.Empty, $@"root\StandardCimv2");
        }
        
        // Fallback to direct instantiation ONLY if the DI container passed a null service
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(query ?? string.Empty, $@"root\StandardCimv2");
    }
}
