/*
 * Lays out the 18-byte USB standard device descriptor with one-byte packing, so it marshals byte
 * for byte.
 */
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    /// <summary>
    /// USB 2.0 standard device descriptor (18 bytes, packed)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USBDeviceDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        /// <summary>
        /// With Pack = 1, any change to a field's type or order breaks the 18-byte layout.
        /// </summary>
        public ushort bcdUSB;
        public byte bDeviceClass;
        public byte bDeviceSubClass;
        public byte bDeviceProtocol;
        public byte bMaxPacketSize0;
        public ushort idVendor;
        public ushort idProduct;
        public ushort bcdDevice;
        public byte iManufacturer;
        public byte iProduct;
        public byte iSerialNumber;
        public byte bNumConfigurations;
    }
}
