using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// DISPLAYCONFIG_TARGET_DEVICE_NAME: the monitor's friendly name and device path of a path target.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DisplayconfigTargetDeviceName
    {
        public DisplayconfigDeviceInfoHeader header;
        public DisplayconfigTargetDeviceNameFlags flags;
        public DisplayconfigVideoOutputTechnology outputTechnology;
        public ushort edidManufactureId;
        public ushort edidProductCodeId;
        public uint connectorInstance;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string monitorFriendlyDeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string monitorDevicePath;
    }
}
