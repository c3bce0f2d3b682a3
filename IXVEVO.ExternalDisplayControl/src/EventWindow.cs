/*
 * Creates a hidden native window that receives Windows messages, lets WM_COPYDATA through from
 * lower-privilege processes, and registers the window for USB and monitor device notifications.
 * Every message reaching the window goes first to WndProcCalled subscribers, then to default
 * processing. The constructor's order matters, because the filter and both registrations need the
 * handle that window creation produces.
 */
using System;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Interops;
using static IXVEVO.ExternalDisplayControl.Utilities.DeviceNotification;

namespace IXVEVO.ExternalDisplayControl
{
    public sealed class EventWindow : NativeWindow
    {
        private const uint WM_COPYDATA = 74;
        private const uint MSGFLT_ALLOW = 1;

        private CreateParams _parameters;
        private IntPtr _windowHandle;
        private ExternalControl.Log.ILogger _logger;

        public event EventHandler<Message> WndProcCalled;

        public EventWindow()
        {
            _logger = CreatorFactory.loggerInstance;

            CreateWindow("HiddenEventWindow");
            // Handle is valid only after CreateHandle has run, so it is cached here for the filter
            // and registration calls that follow.
            _windowHandle = Handle;

            AllowMessagesFromNonElevatedProcesses();
            RegisterUSBDeviceNotification(_windowHandle);
            RegisterMonitorDeviceNotification(_windowHandle);
        }

        protected override void WndProc(ref Message m)
        {
            // Message is a struct, so subscribers get a copy, and any change they make does not
            // reach base.WndProc.
            WndProcCalled?.Invoke(this, m);
            base.WndProc(ref m);
        }

        private void CreateWindow(string windowTitle)
        {
            _parameters = new CreateParams()
            {
                Caption = windowTitle
            };
            CreateHandle(_parameters);
        }

        private void AllowMessagesFromNonElevatedProcesses()
        {
            try
            {
                // The filter change applies only to this window. If it fails, the failure is
                // logged and construction still continues.
                if (!WinApi.ChangeWindowMessageFilterEx(_windowHandle,
                                                        WM_COPYDATA,
                                                        MSGFLT_ALLOW,
                                                        IntPtr.Zero))
                {
                    _logger.WriteLog(EventLevel.Warning,
                        $"Failed to allow message {WM_COPYDATA} for the hidden event window. " +
                        $"Win32Error: {Marshal.GetLastWin32Error()}");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so device notification registration still
                // runs afterwards.
                _logger.LogException(e);
            }
        }
    }
}
