/*
 * Defines a drag-drop callback type and its argument class, which carries a window handle and a
 * drop point converted to unscaled coordinates.
 */
using IXVEVO.DesktopPartition.Interop.Structures;
using IXVEVO.ExternalDisplayControl.Helpers;
using System;

namespace IXVEVO.ExternalDisplayControl.Interops
{
    public class EventHooks
    {
        public delegate void DragDropEventDelegate(DragDropEventArgs e);
    }

    public class DragDropEventArgs : EventArgs
    {
        public IntPtr HWND { get; private set; } // window handle
        public int X { get; private set; }
        public int Y { get; private set; }

        public DragDropEventArgs(IntPtr hwnd, int x,int y)
        {
            HWND = hwnd;
            // Unscales with DisplayUtil.CurrentDPI as it is at construction; a later DPI change
            // does not alter X and Y.
            Point ptUnscaled = DisplayUtil.GetUnScaledPoint(new Point(x,y));
            X = ptUnscaled.x;
            Y = ptUnscaled.y;
        }
    }
}
