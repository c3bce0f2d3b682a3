/*
 * Lays out two 32-bit coordinates in sequence, so native code reads x, then y.
 */
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [StructLayout(LayoutKind.Sequential)]
    public struct PointL
    {
        private readonly int x;
        private readonly int y;
    }
}
