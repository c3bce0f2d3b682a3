/*
 * Sequential managed layout of the low-level keyboard hook record: virtual-key code, scan code,
 * flags, timestamp and extra-info pointer, for marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.DesktopPartition.Interop.Structures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct KbDllHookStruct
    {
        public uint vkCode;
        public uint scanCode;
        public uint flags;
        public uint time;
        public IntPtr dwExtraInfo;
    }
}
