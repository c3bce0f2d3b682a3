using IXVEVO.ExternalDisplayControl.Interops;
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Helpers
{
    public static class WindowHelper
    {

        #region constants

        public enum GetWindowLongFields
        {
            GWL_STYLE = -16,
            GWL_EXSTYLE = -20
        }


        [Flags]
        public enum ExtendedWindowStyles
        {
            WS_EX_TOOLWINDOW = 0x00000080,// Creates a tool window; that is, a window intended to be used for floating toolbars
            /// <summary>
            /// Shares the value 0x08000000 with WS_EX_LAYERED, so in this Flags enum both names
            /// refer to the same bit.
            /// </summary>
            WS_EX_NOACTIVATE = 0x08000000,//A top-level window created with this style does not become the foreground window when the user clicks it
            WS_EX_TRANSPARENT = 0x00000020,
            /// <summary>
            /// Same value as WS_EX_NOACTIVATE.
            /// </summary>
            WS_EX_LAYERED = 0x08000000,
            WS_EX_APPWINDOW = 0x00040000,
            WS_EX_TOPMOST = 0x00000008,
        }

        public enum WindowShowStyle : uint
        {

            Hide = 0,
            //Activates and displays a window. If the window is minimized or 
            //maximized, the system restores it to its original size and position.
            //An application should specify this flag when displaying the window 
            //for the first time.
            ShowNormal = 1,
            //Activates the window and displays it as a minimized window.
            ShowMinimized = 2,
            //Activates the window and displays it as a maximized window.       
            ShowMaximized = 3,
            //Maximizes the specified window.
            Maximize = 3,
            //Displays a window in its most recent size and position. This value 
            //is similar to the ShowNormal value, except the window is not 
            //actived.
            ShowNormalNoActivate = 4,
            //Activates the window and displays it in its current size and 
            //position. 
            Show = 5,
            //Minimizes the specified window and activates the next top-level 
            //window in the Z order.
            Minimize = 6,
            //Displays the window as a minimized window. This value is similar to
            //the ShowMinimized value, except the window is not activated.
            ShowMinNoActivate = 7,
            //Displays the window in its current size and position. This value is 
            //similar to the Show value, except the window is not activated.
            ShowNoActivate = 8,
            //Activates and displays the window. If the window is minimized or 
            //maximized, the system restores it to its original size and position. 
            //An application should specify this flag when restoring a minimized window.
            Restore = 9,
            //Sets the show state based on the SW_* value specified in the 
            //STARTUPINFO structure passed to the CreateProcess function by the 
            //program that started the application.
            ShowDefault = 10,
            //Windows 2000/XP: Minimizes a window, even if the thread 
            //that owns the window is not responding. This flag should only be 
            //used when minimizing windows from a different thread.
            ForceMinimized = 11
        }

        #endregion
        /// <summary>
        /// Adds tool window, no activate, click-through and topmost styles to the window's current
        /// extended style without clearing any existing bits.
        /// </summary>
        public static IntPtr SetAsOSDStyle(IntPtr windowHandle)
        {
            const int GwlExStyle = (int)GetWindowLongFields.GWL_EXSTYLE;

            int currentExStyle = (int)NativeMethods.GetWindowLong(windowHandle, GwlExStyle);

            // Unchecked so that combining the flags into an int cannot throw on overflow.
            unchecked
            {
                currentExStyle = currentExStyle | (int)ExtendedWindowStyles.WS_EX_TOOLWINDOW
                                                | (int)ExtendedWindowStyles.WS_EX_NOACTIVATE
                                                | (int)ExtendedWindowStyles.WS_EX_TRANSPARENT
                                                | (int)ExtendedWindowStyles.WS_EX_TOPMOST;
            }

            // Returns the previous extended style; a failed call throws Win32Exception.
            return SetWindowLong(windowHandle, GwlExStyle, (IntPtr)currentExStyle);
        }

        public static IntPtr SetWindowBottommost(IntPtr windowHandle)
        {
            //HWND_BOTTOM = 1,  SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOMOVE = (0x0001 | 0x0010 | 0x0002)
            return WinApi.SetWindowPos(windowHandle, 1, 0, 0, 0, 0, 0x0002 | 0x0010 | 0x0001);
        }
        /// <summary>
        /// Only the stacking order changes; size and position are kept through the no size and no
        /// move flags.
        /// </summary>
        public static IntPtr SetWindowTopmost(IntPtr windowHandle, bool topmost)
        {
            //HWND_TOPMOST = -1 ,HWND_NOTOPMOST = -2, SWP_NOSIZE | SWP_NOMOVE  =  (0x0001 | 0x0002)
            return WinApi.SetWindowPos(windowHandle, topmost ? -1 : -2, 0, 0, 0, 0, 0x0001 | 0x0002);
        }

        #region Platform specific operations

        [DllImport("kernel32.dll")]
        private static extern void SetLastError(int errorCode);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        private static extern int IntSetWindowLong(IntPtr hwnd, int index, int newLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr IntSetWindowLongPtr(IntPtr hwnd, int index, IntPtr newLong);

        /// <summary>
        /// Picks the 32-bit or 64-bit entry point by pointer size and throws Win32Exception only
        /// when the result is zero and an error was set.
        /// </summary>
        public static IntPtr SetWindowLong(IntPtr hwnd, int index, IntPtr newLong)
        {
            int error = 0;
            IntPtr result = IntPtr.Zero;

            // Win32 SetWindowLong doesn't clear error on success
            SetLastError(0);

            if (IntPtr.Size == 4)
            {
                // use SetWindowLong
                Int32 tempResult = IntSetWindowLong(hwnd, index, IntPtrToInt32(newLong));
                error = Marshal.GetLastWin32Error();
                result = new IntPtr(tempResult);
            }
            else
            {
                // use SetWindowLongPtr
                result = IntSetWindowLongPtr(hwnd, index, newLong);
                error = Marshal.GetLastWin32Error();
            }

            if ((result == IntPtr.Zero) && (error != 0))
            {
                throw new System.ComponentModel.Win32Exception(error);
            }

            return result;
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // Going through Int64 then an unchecked cast means a value that does not fit in 32
            // bits is truncated instead of throwing.
            return unchecked((int)intPtr.ToInt64());
        }

        #endregion
    }
}
