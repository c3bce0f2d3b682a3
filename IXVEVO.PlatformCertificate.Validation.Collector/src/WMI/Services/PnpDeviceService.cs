/*
 * Decides whether a Plug and Play device, identified by its device instance ID, is removable. It
 * asks SetupAPI for the device's removal-policy property and caches the answer per ID.
 * IsDeviceRemovable checks the cache first. GetRemovalPolicyFromSetupApi then opens a device
 * information set of present network-class devices, EnumerateDevicesAndCheckRemovalPolicy walks it
 * comparing instance IDs, and CheckDeviceRemovalPolicy reads the property through the two-call
 * GetDevicePropertyUInt32. Every failure path, including a device that is not among the present
 * network adapters, yields false instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services
{
    public class PnpDeviceService : IPnpDeviceService
    {
        private const uint CM_REMOVAL_POLICY_EXPECT_NO_REMOVAL = 0x00000001;
        private const uint DIGCF_PRESENT = 0x00000002;
        private const uint DEVPROP_TYPE_UINT32 = 0x00000007;
        private const int MAX_DEVICE_ID_LEN = 1024;

        /// <summary>
        /// Keys are compared ordinally and case-sensitively, so IDs that differ only in letter case
        /// get separate entries. Entries are never removed, so an answer stays fixed for the
        /// lifetime of this instance.
        /// </summary>
        private readonly Dictionary<string, bool> _removalPolicyCache = new Dictionary<string, bool>();
        /// <summary>
        /// Guards every read and write of _removalPolicyCache, because Dictionary gives no
        /// guarantees under concurrent mutation.
        /// </summary>
        private readonly object _cacheLock = new object();

        public bool IsDeviceRemovable(string pnpDeviceId)
        {
            // Handle null or empty device ID
            if (string.IsNullOrWhiteSpace(pnpDeviceId))
            {
                return false;
            }

            // Check cache first
            lock (_cacheLock)
            {
                if (_removalPolicyCache.TryGetValue(pnpDeviceId, out bool cachedResult))
                {
                    return cachedResult;
                }
            }

            // The SetupAPI query runs outside the lock so that slow native calls don't block other
            // callers. Two first requests for the same ID may therefore both query, and each
            // writes its own result to the same key.
            try
            {
                // Query setupapi for device removal policy
                bool isRemovable = GetRemovalPolicyFromSetupApi(pnpDeviceId);

                // Cache the result
                lock (_cacheLock)
                {
                    // False results are stored too, so a device that was not found is not looked
                    // up again even if it appears later.
                    _removalPolicyCache[pnpDeviceId] = isRemovable;
                }

                return isRemovable;
            }
            catch
            {
                // Exceptions are swallowed and not cached, so the next call for this ID queries
                // SetupAPI again.
                return false;
            }
        }

        /// <summary>
        /// Returns false when the device set cannot be opened. Otherwise it delegates the search
        /// and makes sure the set is released.
        /// </summary>
        private bool GetRemovalPolicyFromSetupApi(string targetDeviceId)
        {
            // Get handle to device information set. Using NET Class GUID so that it includes all network adapter devices.
            Guid netClassGuid = NET_CLASS_GUID;

            // DIGCF_PRESENT limits the set to devices currently present. With a class GUID and no
            // enumerator, only devices of that setup class are included, so IDs of devices in
            // other classes never match.
            IntPtr deviceInfoSet = NativeMethods.SetupDiGetClassDevsW(
                ref netClassGuid,
                IntPtr.Zero,
                IntPtr.Zero,
                DIGCF_PRESENT);

            // SetupDiGetClassDevsW reports failure as INVALID_HANDLE_VALUE (-1); IsInvalidHandle
            // rejects that value and zero alike.
            if (IsInvalidHandle(deviceInfoSet))
            {
                return false;
            }

            try
            {
                return EnumerateDevicesAndCheckRemovalPolicy(deviceInfoSet, targetDeviceId);
            }
            finally
            {
                // Runs even if enumeration throws, so the native list is freed on every path once
                // a valid handle was obtained.
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        /// <summary>
        /// Walks the set by index until SetupDiEnumDeviceInfo returns false at the end of the list,
        /// stopping at the first instance ID match. Returns false when no device matches.
        /// </summary>
        private bool EnumerateDevicesAndCheckRemovalPolicy(IntPtr deviceInfoSet, string targetDeviceId)
        {
            bool result = false;
            uint index = 0;
            // SetupAPI requires cbSize to equal the marshaled struct size. Marshal.SizeOf computes
            // that size for the current process bitness, which matters because of the IntPtr
            // field.
            SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA
            {
                cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA))
            };

            // The post-increment passes 0 on the first call, then 1, 2 and so on. A device whose
            // ID cannot be read is skipped without ending the loop.
            while (NativeMethods.SetupDiEnumDeviceInfo(deviceInfoSet, index++, ref deviceInfoData))
            {
                // Get the device instance ID
                string deviceInstanceId = GetDeviceInstanceId(deviceInfoSet, ref deviceInfoData);
                if (deviceInstanceId == null)
                {
                    ResetDeviceInfoData(ref deviceInfoData);
                    continue;
                }

                // OrdinalIgnoreCase lets the caller's ID differ in letter case from the ID
                // SetupAPI reports.
                if (deviceInstanceId.Equals(targetDeviceId, StringComparison.OrdinalIgnoreCase))
                {
                    // Found our device
                    result = CheckDeviceRemovalPolicy(deviceInfoSet, ref deviceInfoData);
                    // Only the first matching device is examined.
                    break;
                }

                ResetDeviceInfoData(ref deviceInfoData);
            }

            return result;
        }

        /// <summary>
        /// Reads into a fixed buffer of MAX_DEVICE_ID_LEN chars. It returns null when the native
        /// call fails, and the caller then skips that device.
        /// </summary>
        private static string GetDeviceInstanceId(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA devInfoData)
        {
            char[] deviceInstanceId = new char[MAX_DEVICE_ID_LEN];
            uint requiredSize;

            if (!NativeMethods.SetupDiGetDeviceInstanceIdW(
                deviceInfoSet,
                ref devInfoData,
                deviceInstanceId,
                (uint)deviceInstanceId.Length,
                out requiredSize))
            {
                return null;
            }

            // The required size includes the null terminator
            return new string(deviceInstanceId, 0, (int)requiredSize - 1);
        }

        /// <summary>
        /// A missing or non-UINT32 property counts as not removable. Otherwise only
        /// CM_REMOVAL_POLICY_EXPECT_NO_REMOVAL (1) means not removable, so 2 or any other value
        /// returns true.
        /// </summary>
        private static bool CheckDeviceRemovalPolicy(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA devInfoData)
        {
            // Get the device removal policy property
            var removalPolicy = GetDevicePropertyUInt32(
                deviceInfoSet,
                ref devInfoData,
                DEVPKEY_Device_RemovalPolicy);

            if (removalPolicy == null)
            {
                return false;
            }

            // If removal policy is EXPECT_NO_REMOVAL, device is not removable
            // Otherwise, device is considered removable
            return removalPolicy != CM_REMOVAL_POLICY_EXPECT_NO_REMOVAL;
        }

        /// <summary>
        /// Uses the two-call SetupAPI pattern: learn the size, then fetch. Returns null when no
        /// size is reported, when the second call fails, or when the data is not a UINT32.
        /// </summary>
        private static uint? GetDevicePropertyUInt32(
            IntPtr deviceInfoSet,
            ref SP_DEVINFO_DATA devInfoData,
            DEVPROPKEY propertyKey)
        {
            uint requiredSize;
            uint propertyType;

            // First call to get required buffer size
            NativeMethods.SetupDiGetDevicePropertyW(
                deviceInfoSet,
                ref devInfoData,
                ref propertyKey,
                out propertyType,
                null,
                0,
                out requiredSize,
                0);

            if (requiredSize == 0)
            {
                return null;
            }

            // Allocate buffer and get the property
            byte[] buffer = new byte[requiredSize];
            if (!NativeMethods.SetupDiGetDevicePropertyW(
                deviceInfoSet,
                ref devInfoData,
                ref propertyKey,
                out propertyType,
                buffer,
                requiredSize,
                out requiredSize,
                0))
            {
                return null;
            }

            // The length check stops BitConverter from reading past a short buffer. The first 4
            // bytes are read in the machine's byte order.
            if (propertyType == DEVPROP_TYPE_UINT32 && buffer.Length >= 4)
            {
                return BitConverter.ToUInt32(buffer, 0);
            }

            return null;
        }

        private static bool IsInvalidHandle(IntPtr handle)
        {
            return handle == IntPtr.Zero || handle == new IntPtr(-1);
        }

        /// <summary>
        /// Restores cbSize so that each SetupDiEnumDeviceInfo call receives a struct with the size
        /// field set.
        /// </summary>
        private static void ResetDeviceInfoData(ref SP_DEVINFO_DATA devInfoData)
        {
            devInfoData.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
        }

        // Device property keys
        private static readonly DEVPROPKEY DEVPKEY_Device_RemovalPolicy = new DEVPROPKEY
        {
            fmtid = new Guid("A45C254E-DF1C-4EFD-8020-67D146A850E0"),
            pid = 33
        };

        // Network Adapters Class GUID
        private static readonly Guid NET_CLASS_GUID = new Guid("{4D36E972-E325-11CE-BFC1-08002BE10318}");

        #region P/Invoke declarations

        internal struct DEVPROPKEY
        {
            public Guid fmtid;
            public uint pid;
        }

        /// <summary>
        /// Field order and types mirror the native structure. C# structs use sequential layout by
        /// default, which is what allows this struct to be passed by ref to SetupAPI.
        /// </summary>
        internal struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }

        /// <summary>
        /// The W entry points, together with CharSet.Unicode, marshal the char[] ID buffer as
        /// UTF-16.
        /// </summary>
        internal static class NativeMethods
        {
            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            internal static extern IntPtr SetupDiGetClassDevsW(
                ref Guid ClassGuid,
                IntPtr Enumerator,
                IntPtr hwndParent,
                uint Flags);

            [DllImport("setupapi.dll", SetLastError = true)]
            internal static extern bool SetupDiEnumDeviceInfo(
                IntPtr DeviceInfoSet,
                uint MemberIndex,
                ref SP_DEVINFO_DATA DeviceInfoData);

            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            internal static extern bool SetupDiGetDevicePropertyW(
                IntPtr DeviceInfoSet,
                ref SP_DEVINFO_DATA DeviceInfoData,
                ref DEVPROPKEY PropertyKey,
                out uint PropertyType,
                byte[] PropertyBuffer,
                uint PropertyBufferSize,
                out uint RequiredSize,
                uint Flags);

            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            internal static extern bool SetupDiGetDeviceInstanceIdW(
                IntPtr DeviceInfoSet,
                ref SP_DEVINFO_DATA DeviceInfoData,
                char[] DeviceInstanceId,
                uint DeviceInstanceIdSize,
                out uint RequiredSize);

            [DllImport("setupapi.dll", SetLastError = true)]
            internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
        }

        #endregion
    }
}
