using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    /// <summary>
    /// USB 2.0 Setup packet
    /// Reference: http://www.beyondlogic.org/usbnutshell/usb6.shtml
    /// </summary>
    public struct UsbSetupPacket
    {
        /// <summary>
        /// Characteristics of request
        /// </summary>
        public byte bmRequest;

        /// <summary>
        /// Specific request
        /// </summary>
        public byte bRequest;

        /// <summary>
        /// Word-sized field that varies according to request
        /// </summary>
        public ushort wValue;

        /// <summary>
        /// Word-sized field that varies according to request
        /// </summary>
        public ushort wIndex;

        /// <summary>
        /// Number of bytes to transfer if there is a data stage
        /// </summary>
        public ushort wLength;
    }

    /// <summary>
    /// USB device speed
    /// </summary>
    public enum DEV_SPEED
    {
        /// <summary>
        /// Low speed device (1.5Mbps)
        /// </summary>
        USBLowSpeed,

        /// <summary>
        /// Full speed device (12Mbps)
        /// </summary>
        USBFullSpeed,

        /// <summary>
        /// High speed device (480Mbps)
        /// </summary>
        USBHighSpeed,

        /// <summary>
        /// Super speed device (5Gbps)
        /// </summary>    
        USBSuperSpeed,

        /// <summary>
        /// Unknown device speed
        /// </summary>
        UnknowSpeed
    }

    /// <summary>
    /// USB device type
    /// </summary>
    public enum DEV_TYPE
    {
        /// <summary>
        ///  Unknown type
        /// </summary>
        UnknownType,

        /// <summary>
        ///  USB billboard device type
        /// </summary>
        BillBoard,

        /// <summary>
        ///  USB 2.0 Hub device type
        /// </summary>
        USB2Hub,

        /// <summary>
        ///  USB 3.0 Hub device type
        /// </summary>
        USB3Hub,

        /// <summary>
        ///  USB HID device type
        /// </summary>
        HID
    }


    /// <summary>
    /// Sequential layout with Unicode strings, so each ByValTStr field is an inline run of UTF-16
    /// chars and the layout must match the native struct exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct Device_Info
    {
        /// <summary>
        /// Device instance handle as supplied by the native side.
        /// </summary>
        public uint dwInst;         // dev inst
        /// <summary>
        /// Fixed at 1024 chars; longer IDs are truncated when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string hwID;         // Hardware ID
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Path;         // device path : Only an USB3 device.
        /// <summary>
        /// Five chars leave room for four hex digits plus a terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string PID;          // product ID : Only an USB3 device.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string VID;          // vendor ID : Only an USB3 device.
        /// <summary>
        /// Fields from here on hold meaningful values only for USB3 devices.
        /// </summary>
        public int nLevel;          // Tree level: Only an USB3 device.
        public int nPort;           // port: Only an USB3 device.
        /// <summary>
        /// The enum is marshalled as a 4-byte int, so its member order must match the native
        /// values.
        /// </summary>
        public DEV_TYPE DevType;    // device type : Only an USB3 device.
        public DEV_SPEED UsbSpeed;  // device speed: Only an USB3 device.
    }

    /// <summary>
    /// Mirrors a native struct; the string pointers refer to native memory and must be read with
    /// Marshal.PtrToStringXxx rather than freed here.
    /// </summary>
    public struct UsbDeviceInfo
    {
        public USBDeviceDescriptor DeviceDesc;
        public IntPtr szManufacturer;
        public IntPtr szProduct;
        public IntPtr szSerialNumber;
        /// <summary>
        /// Declared as ulong, so it occupies 8 bytes on every platform.
        /// </summary>
        public ulong uLocationPort;
        /// <summary>
        /// Opaque native object pointer that is not interpreted here.
        /// </summary>
        public IntPtr pEntityObj;
    }

}
