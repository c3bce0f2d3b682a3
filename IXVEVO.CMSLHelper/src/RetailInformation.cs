using System.Runtime.InteropServices;
using System.Threading;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    /// <summary>
    /// Pack = 1 with ten uint fields followed by a 16-byte inline array gives a 56-byte block.
    /// Field order and widths must match the native structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct RetailInformation
    {
        public uint IsSupported;                          // Support exists on the platform or not, The following properties are valid only when IsSupported >= 1
        public uint Mode;                                 // Current PIN mode as per RetailSmartDockMode
        public uint DockState;                            // Current dock state as per RetailSmartDockState
        public uint HubState;                             // Current hub state as per RetailSmartDockHubState
        public uint Timeout;                              // Timeout in ms that the PIN has to be entered within to unlock the laptop, effective only when in a PIN mode, return 0 if no timeout
        public uint PinSize;                              // PIN length supported by current platform, we only support 6 digit pin
        public uint BaseLockoutTimer;                     // Base lockout timer value
        public uint RelockTimer;                          // Relock timer value
        public uint DockCounter;                          // Dock counter value
        public uint UndockCounter;                        // Undock counter value              
        /// <summary>
        /// The inline 16 bytes hold a six-digit PIN plus its terminator, with room to spare. The
        /// array must be exactly 16 bytes when this struct is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte []Pin;                                // 6 digit PIN and NULL terminated
    }
}
