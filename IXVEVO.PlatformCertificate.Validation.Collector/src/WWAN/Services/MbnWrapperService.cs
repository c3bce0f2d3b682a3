/*
 * Collects WWAN device identifiers by creating the Windows mobile broadband interface manager
 * through COM, asking it for every interface, and reading each interface's capability record.
 * GetDeviceIds owns the manager and AddDeviceIdIfAvailable owns each interface object; both
 * release them with Marshal.ReleaseComObject in finally blocks, so an exception still frees them.
 * The private interfaces and struct describe native layouts, so their member order matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WWAN.Services;

/// <summary>
/// Wrapper around the WWAN MBN APIs. This interacts with the device driver that is bundled with Windows.
/// </summary>
/// <remarks>
/// Refer to https://learn.microsoft.com/en-us/windows-hardware/drivers/nativewifi/interactive-mbn-structures-com-interfaces
/// </remarks>
[ExcludeFromCodeCoverage]
public class MbnWrapperService : IMbnWrapperService
{
    private const string ClsidMbnInterfaceManager = "BDFEE05B-4418-11DD-90ED-001C257CCFF1";
    /// <summary>
    /// Written unchecked because the hex literal is above int.MaxValue; it is compared with
    /// COMException.HResult, which is an int.
    /// </summary>
    private const int E_PENDING = unchecked((int)0x8000000A);

    /// <inheritdoc />
    public ICollection<string> GetDeviceIds()
    {
        Collection<string> deviceIds = new();

        Type? mbnInterfaceManagerType = Type.GetTypeFromCLSID(new Guid(ClsidMbnInterfaceManager));
        // Late-bound activation by class ID; the cast to the ComImport interface makes the runtime
        // query the COM object for that interface.
        IMbnInterfaceManager? mbnInterfaceManager = (IMbnInterfaceManager)Activator.CreateInstance(mbnInterfaceManagerType);

        if (mbnInterfaceManager == null)
        {
            return deviceIds;
        }

        try
        {
            // A COMException other than E_PENDING leaves the loop from here, but the finally block
            // still releases the manager first.
            foreach (object mbnInterfaceObject in mbnInterfaceManager.GetInterfaces())
            {
                AddDeviceIdIfAvailable(mbnInterfaceObject, deviceIds);
            }
        }
        finally
        {
            _ = Marshal.ReleaseComObject(mbnInterfaceManager);
        }

        return deviceIds;
    }

    private static void AddDeviceIdIfAvailable(object mbnInterfaceObject, ICollection<string> deviceIds)
    {
        try
        {
            // Objects that are not IMbnInterface add no ID, yet the outer finally still releases
            // them.
            if (mbnInterfaceObject is not IMbnInterface mbnInterface)
            {
                return;
            }

            try
            {
                mbnInterface.GetInterfaceCapability(out MbnInterfaceCaps interfaceCaps);

                // Blank IDs are dropped and kept IDs are trimmed, so "  ABC " is stored as "ABC".
                if (!string.IsNullOrWhiteSpace(interfaceCaps.DeviceId))
                {
                    deviceIds.Add(interfaceCaps.DeviceId.Trim());
                }
            }
            catch (COMException ex) when (ex.HResult == E_PENDING)
            {
                // Some interfaces intentionally return pending status.
            }
        }
        finally
        {
            _ = Marshal.ReleaseComObject(mbnInterfaceObject);
        }
    }

    /// <summary>
    /// Methods of an IUnknown-based ComImport interface map to vtable slots in declaration order,
    /// so Get_InterfaceID must stay ahead of GetInterfaceCapability even though only the latter is
    /// called.
    /// </summary>
    [ComImport]
    [Guid("DCBBBAB6-2001-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IMbnInterface
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string Get_InterfaceID();

        void GetInterfaceCapability(out MbnInterfaceCaps interfaceCaps);
    }

    [ComImport]
    [Guid("DCBBBAB6-201B-4BBB-AAEE-338E368AF6FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IMbnInterfaceManager
    {
        /// <summary>
        /// GetInterface is never called here but holds the first slot, so GetInterfaces lines up
        /// with the native second method.
        /// </summary>
        void GetInterface(
            [In][MarshalAs(UnmanagedType.LPWStr)] string interfaceId,
            [MarshalAs(UnmanagedType.Interface)] out object mbnInterface);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
        object[] GetInterfaces();
    }

    /// <summary>
    /// Fields of this struct are marshaled in declaration order, so their order and types must
    /// match the native capability structure; the string fields are marshaled as BSTRs.
    /// </summary>
    private struct MbnInterfaceCaps
    {
        public int CellularClass;
        public int VoiceClass;
        public uint DataClass;

        [MarshalAs(UnmanagedType.BStr)]
        public string CustomDataClass;

        public uint GsmBandClass;
        public uint CdmaBandClass;

        [MarshalAs(UnmanagedType.BStr)]
        public string CustomBandClass;

        public uint SmsCaps;
        public uint ControlCaps;

        [MarshalAs(UnmanagedType.BStr)]
        public string DeviceId;

        [MarshalAs(UnmanagedType.BStr)]
        public string Manufacturer;

        [MarshalAs(UnmanagedType.BStr)]
        public string Model;

        [MarshalAs(UnmanagedType.BStr)]
        public string FirmwareInfo;
    }
}
