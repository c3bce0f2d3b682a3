using IXVEVO.ExternalDisplayControl.Interops;
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    /// <summary>
    /// Registers a window for WM_DEVICECHANGE notifications of monitor and USB device interfaces,
    /// and tells which of the two a notification is about.
    /// </summary>
    public static class DeviceNotification
    {
        public const int DBT_DEVICEARRIVAL = Constants.DbtDeviceArrival;
        public const int DBT_DEVICEREMOVECOMPLETE = Constants.DbtDeviceRemoveComplete;

        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const uint DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        private static readonly Guid GuidDevInterfaceMonitor = new Guid("E6F07B5F-EE97-4A90-B076-33F57BF4EAA7");
        private static readonly Guid GuidDevInterfaceUsbDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        private static IntPtr _usbNotificationHandle = IntPtr.Zero;
        private static IntPtr _monitorNotificationHandle = IntPtr.Zero;

        /// <summary>
        /// DEV_BROADCAST_DEVICEINTERFACE up to the class GUID; the device name that follows is not read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DevBroadcastDeviceInterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            public short Name;
        }

        public static void RegisterUSBDeviceNotification(IntPtr windowHandle)
        {
            _usbNotificationHandle = Register(windowHandle, GuidDevInterfaceUsbDevice);
        }

        public static void RegisterMonitorDeviceNotification(IntPtr windowHandle)
        {
            _monitorNotificationHandle = Register(windowHandle, GuidDevInterfaceMonitor);
        }

        public static void UnRegisterUSBDeviceNotification()
        {
            Unregister(ref _usbNotificationHandle);
        }

        public static void UnRegisterMonitorDeviceNotification()
        {
            Unregister(ref _monitorNotificationHandle);
        }

        /// <summary>
        /// True when the notification in lParam is about a monitor device interface.
        /// </summary>
        public static bool IsMonitor(IntPtr lParam)
        {
            return GetClassGuid(lParam) == GuidDevInterfaceMonitor;
        }

        /// <summary>
        /// True when the notification in lParam is about a USB device interface.
        /// </summary>
        public static bool IsUSBDevice(IntPtr lParam)
        {
            return GetClassGuid(lParam) == GuidDevInterfaceUsbDevice;
        }

        private static IntPtr Register(IntPtr windowHandle, Guid classGuid)
        {
            var filter = new DevBroadcastDeviceInterface
            {
                DeviceType = DBT_DEVTYP_DEVICEINTERFACE,
                ClassGuid = classGuid
            };
            filter.Size = Marshal.SizeOf(filter);
            IntPtr buffer = Marshal.AllocHGlobal(filter.Size);
            try
            {
                Marshal.StructureToPtr(filter, buffer, false);
                return WinApi.RegisterDeviceNotification(windowHandle, buffer, DEVICE_NOTIFY_WINDOW_HANDLE);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static void Unregister(ref IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                WinApi.UnregisterDeviceNotification(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The interface class of a DBT_DEVTYP_DEVICEINTERFACE notification; Guid.Empty for any other.
        /// </summary>
        private static Guid GetClassGuid(IntPtr lParam)
        {
            if (lParam == IntPtr.Zero || Marshal.ReadInt32(lParam, 4) != DBT_DEVTYP_DEVICEINTERFACE)
            {
                return Guid.Empty;
            }
            return Marshal.PtrToStructure<DevBroadcastDeviceInterface>(lParam).ClassGuid;
        }
    }
}
