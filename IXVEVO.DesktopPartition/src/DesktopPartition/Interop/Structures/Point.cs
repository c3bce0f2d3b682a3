using System.Runtime.InteropServices;

namespace IXVEVO.DesktopPartition.Interop.Structures
{
    /// <summary>
    /// The native POINT: two 32-bit coordinates in this order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
