using IXVEVO.DesktopPartition.Interop.Structures;

namespace IXVEVO.DesktopPartition.Interop
{
    /// <summary>
    /// A window dropped by the user: its handle and the cursor position in screen pixels.
    /// </summary>
    public class DragDropEventArgs : EventArgs
    {
        public DragDropEventArgs(IntPtr hwnd, Point pt)
        {
            HWND = hwnd;
            Pt = pt;
        }

        public IntPtr HWND { get; }

        public Point Pt { get; }
    }
}
