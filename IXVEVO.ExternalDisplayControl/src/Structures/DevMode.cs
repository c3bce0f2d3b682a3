using System.Drawing;
using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// Contains display device information.
    /// </summary>
    /// <remarks>
    /// Documentation : http://msdn.microsoft.com/en-us/library/dd183565(VS.85).aspx
    /// </remarks>
    [StructLayout(LayoutKind.Explicit)]
    internal struct DevMode // winuser.h
    {
        /// <summary>
        /// Size of a device name string in a device info structure
        /// </summary>
        internal const int CCHDEVICENAME = 32;

        /// <summary>
        /// Size of a form name string
        /// </summary>
        internal const int CCHFORMNAME = 32;

        ///<summary>
        /// The name of the printer device. Combining short dmDeviceName with the
        /// device driver name gives us a value unique within WIN.INI.
        ///</summary>
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME )]
        [FieldOffset( 0 )]
        internal string dmDeviceName;

        ///<summary>
        /// Printer DEVMODE spec version. Version of this structure.
        /// Note that since dmSpecVersion is WORD, so the value at offsete 32 must byte swapped to get dmSpecVersion.
        ///</summary>
        [FieldOffset( 32 )]
        internal short dmSpecVersion;

        ///<summary>
        /// Printer driver version assigned by driver publisher
        ///</summary>
        [FieldOffset( 34 )]
        internal short dmDriverVersion;

        ///<summary>
        /// Size in BYTES of  this structure. size of (this structure with out the device private data) for safty
        ///</summary>
        [FieldOffset( 36 )]
        internal short dmSize;

        /// <summary>
        /// Driver version-specific device data for printer driver.The total length of this data is obtained by subtracting
        /// the size of this structure without the device-dependent data from the value of the dmSize member.
        /// Note that some applications change the value of dmSize to pretend that it does not contain the dmDriverData member,
        /// even though it really does. Following the private driver data for compatibility with old applications,
        /// you must also append any public (standard) device data to the end of the DEVMODE structure.
        /// </summary>
        [FieldOffset( 38 )]
        internal short dmDriverExtra;

        ///<summary>
        /// Identify which fields in this structure are valid. Zero if driver doesn't support any fileds
        ///</summary>
        [FieldOffset( 40 )]
        internal DM dmFields;

        /// <summary>
        /// Printer fields from 44 through 59 share bytes with the display fields declared below,
        /// because this struct is an explicit union.
        /// </summary>
        [FieldOffset( 44 )]
        readonly short dmOrientation;

        [FieldOffset( 46 )]
        readonly short dmPaperSize;

        [FieldOffset( 48 )]
        readonly short dmPaperLength;

        [FieldOffset( 50 )]
        readonly short dmPaperWidth;

        [FieldOffset( 52 )]
        readonly short dmScale;

        [FieldOffset( 54 )]
        readonly short dmCopies;

        [FieldOffset( 56 )]
        readonly short dmDefaultSource;

        [FieldOffset( 58 )]
        readonly short dmPrintQuality;

        /// <summary>
        /// Offset 44 overlays dmOrientation through dmPaperWidth; the position is read from those
        /// eight bytes as two 4-byte values.
        /// </summary>
        [FieldOffset( 44 )]
        internal Point dmPosition;

        /// <summary>
        /// Offsets 52 and 56 overlay dmScale through dmPrintQuality, so writing one view changes
        /// the other.
        /// </summary>
        [FieldOffset( 52 )]
        internal int dmDisplayOrientation;

        [FieldOffset( 56 )]
        internal int dmDisplayFixedOutput;

        [FieldOffset( 60 )]
        internal short dmColor;

        [FieldOffset( 62 )]
        internal short dmDuplex;

        [FieldOffset( 64 )]
        internal short dmYResolution;

        [FieldOffset( 66 )]
        internal short dmTTOption;

        [FieldOffset( 68 )]
        internal short dmCollate;

        /// <summary>
        /// Offset 72 for a 32-character form name only works if strings marshal as one byte per
        /// character; two-byte characters would need 64 bytes and overlap the fields after it.
        /// </summary>
        [MarshalAs( UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME )]
        [FieldOffset( 72 )]
        internal string dmFormName;

        /// <summary>
        /// Offset 102 sits straight after a 30-byte span from 72, which is shorter than
        /// CCHFORMNAME; changing the character set or SizeConst moves every field after this one.
        /// </summary>
        [FieldOffset( 102 )]
        internal short dmLogPixels;

        [FieldOffset( 104 )]
        internal int dmBitsPerPel;

        [FieldOffset( 108 )]
        internal int dmPelsWidth;

        [FieldOffset( 112 )]
        internal int dmPelsHeight;

        /// <summary>
        /// dmDisplayFlags and dmNup share offset 116, so only one of them is meaningful at a time.
        /// </summary>
        [FieldOffset( 116 )]
        internal int dmDisplayFlags;

        [FieldOffset( 116 )]
        internal int dmNup;

        [FieldOffset( 120 )]
        internal int dmDisplayFrequency;
    }
}
