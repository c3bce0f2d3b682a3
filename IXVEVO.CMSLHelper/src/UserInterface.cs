/*
 * Declares a StdCall delegate type that native code can invoke with four uint values, and a
 * four-int rectangle struct.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace IXVEVO.CMSLHelper
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ProgressCallback(uint location, uint value1, uint value2, uint state);

    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
