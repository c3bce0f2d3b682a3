/*
 * Builds one Win32Data aggregate by running a series of per-table WMI readers one after another
 * and gathering each result into its own property. The constructor's four dependencies are shared
 * by every reader created in GetData; any that is omitted gets a default instance, so callers may
 * inject doubles or pass nothing. The object initializer runs its readers in written order, and
 * they are created fresh on each call, so every call queries WMI again. Any exception from any
 * section discards the partial result and is rethrown as a ManagementException with the
 * unknown-error code.
 */
using System;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WWAN.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// <para>Implements <see cref="IWmiService{Win32Data}"/>.</para>
/// <para>Class <c>Win32DataService</c> groups all the right calls to the services using the WMI library.</para>
/// <para>Service used for complete Win32_* section data.</para>
/// </summary>
public class Win32DataService : IWmiService<Win32Data>
{
    /// <summary>
    /// These four dependencies are created or injected once and then handed to every per-table
    /// reader built in GetData, so all sections share the same helper and object loader.
    /// </summary>
    private readonly IWmiHelper _wmiHelper;
    private readonly IPnpDeviceService _pnpDeviceService;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;
    private readonly IMbnDeviceService _mbnDeviceService;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="wmiHelper">Service used for WMI calls.</param>
    /// <param name="pnpDeviceService">Microsoft's PNP (Plug and Play) device service.</param>
    /// <param name="wmiManagementObjectService">Service used for loading WMI Picker data.</param>
    /// <param name="mbnDeviceService">Service used for retrieving GUID mapped cellular device id</param>
    public Win32DataService(IWmiHelper wmiHelper = null, IPnpDeviceService pnpDeviceService = null,
        IWmiManagementObjectService wmiManagementObjectService = null, IMbnDeviceService mbnDeviceService = null)
    {
        // Null-coalescing fills each omitted argument with a default. A caller can replace one
        // dependency and still get working defaults for the rest.
        _wmiHelper = wmiHelper ?? new WmiHelper();
        _pnpDeviceService = pnpDeviceService ?? new PnpDeviceService();
        _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
        _mbnDeviceService = mbnDeviceService ?? new MbnDeviceService(null);
    }

    /// <summary>
    /// Entry point of the retrieval.
    /// </summary>
    public Win32Data GetData()
    {
        // The try covers the whole initializer, so a failure in one section stops the sections
        // after it. For example, an empty Win32_Processor query makes First throw there, and the
        // earlier sections' data is lost.
        try
        {
            // The section readers are not cached. The cellular id comes from the injected instance
            // rather than from a new reader.
            return new Win32Data
            {
                HpBiosSettings = new HpBiosSettingService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32BaseBoard = new Win32BaseBoardService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32Bios = new Win32BiosService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32ComputerSystem = new Win32ComputerSystemService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32ComputerSystemProduct = new Win32ComputerSystemProductService(_wmiHelper, _wmiManagementObjectService).GetData(),
                MicrosoftDisks = new MicrosoftDiskService(_wmiHelper, _wmiManagementObjectService).GetData(),
                MicrosoftNetworkAdapters = new MicrosoftNetworkAdapterService(_wmiHelper, _pnpDeviceService, _wmiManagementObjectService).GetData(),
                Win32PhysicalMemories = new Win32PhysicalMemoryService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32Processor = new Win32ProcessorService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32SystemEnclosure = new Win32SystemEnclosureService(_wmiHelper, _wmiManagementObjectService).GetData(),
                Win32VideoControllers = new Win32VideoControllerService(_wmiHelper, _wmiManagementObjectService).GetData(),
                MicrosoftSmBiosRawTables = new MicrosoftSmBiosRawTablesService(_wmiHelper, _wmiManagementObjectService).GetData(),
                MbnDeviceId = _mbnDeviceService.GetData()
            };
        }
        catch (Exception ex)
        {
            // The original exception is passed as the inner exception, which keeps its type and
            // stack trace. Its message is also embedded in the ErrorInstance text.
            throw new ManagementException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError),
                $"Error while getting Win32 data. Reason: {ex.Message}").ToString(), ex);
        }
    }
}
