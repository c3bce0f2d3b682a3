/*
 * Turns raw Windows messages from a hidden event window into typed notifications for the rest of
 * the program. WndProc splits incoming messages three ways. Copied-data strings are routed by
 * their content to one of three scheduler events. Display-change messages and monitor arrival or
 * removal start a shared debounce path, and USB arrival or removal start a separate one. Each
 * debounce path creates a timer only if none is pending, so a burst of messages yields one
 * notification when the timer elapses, carrying the last recorded add or remove state; the timer
 * callbacks and the events they raise run on thread-pool threads, not the message thread.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Helpers;
using IXVEVO.ExternalDisplayControl.Interops;
using System;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    public class EventWindowHandler
    {
        ILogger _logger;
        /// <summary>
        /// Lazy builds the single shared instance the first time Instance is read; the receiver
        /// forwards every window message to that instance.
        /// </summary>
        private static readonly Lazy<EventWindowHandler> instance = new Lazy<EventWindowHandler>(() => { return new EventWindowHandler(); });
        public EventWindowHandler()
        {
            _logger = CreatorFactory.loggerInstance;
        }
        System.Timers.Timer displayChangeTimer;
        System.Timers.Timer displayModeChangeTimer;
        /// <summary>
        /// Set only by monitor arrival or removal, and cleared after a timer callback runs
        /// HandleDeviceChange. It decides whether HandleDeviceChange reports a monitor change or a
        /// display-mode change, whichever of the two timers fired.
        /// </summary>
        private bool _deviceChanged;
        /// <summary>
        /// Overwritten by every monitor message, even while a timer is pending, so the reported
        /// state is the latest one: an arrival followed by a removal within one timer interval
        /// produces a single Disconnected notification.
        /// </summary>
        private DisplayAddRemoveEvents displayChangeEvent;
        public static EventWindowHandler Instance
        {
            get { return instance.Value; }
        }

        #region Declarations
        const int WM_DEVICECHANGE = 0x0219;

        System.Timers.Timer usbChangeTimer;
        /// <summary>
        /// Follows the same latest-wins rule as displayChangeEvent, for USB devices and the USB
        /// timer.
        /// </summary>
        private DisplayAddRemoveEvents usbChangeEvent;

        public delegate void DeviceChangeNotification(DeviceType deviceType, ConnectionStatus connectionStatus);
        public delegate void DisplayModeChangeNotification();
        public delegate void DisplayModeChangeNotificationWithChangeType(ChangeEventType changeEventType);
        public delegate void SchedulerMessageEventHandler(string message);
        #endregion

        #region Events
        /// <summary>
        /// Event triggered to know if the device is changed
        /// </summary>
        public event DeviceChangeNotification DeviceChanged;
        /// <summary>
        /// Event triggered to know if the display mode has changed
        /// </summary>
        public event DisplayModeChangeNotification DisplayModeChanged;
        /// <summary>
        /// Event triggered to know if the display mode has changed with change type
        /// </summary>
        public event DisplayModeChangeNotificationWithChangeType DisplayModeChangedWithChangeType;

        public event SchedulerMessageEventHandler PowerSchedulerMessageEvent;

        public event SchedulerMessageEventHandler LBLSchedulerMessageEvent;

        public event SchedulerMessageEventHandler CalibrationReminderEvent;

        #endregion

        /// <summary>
        /// Holds the topology captured when the instance is built; IsDisplayModeChanged compares
        /// against it and updates it, so it holds the last topology seen.
        /// </summary>
        DisplayConfigTopologyId _displayMode = DisplayUtil.GetDisplayMode();
        /// <summary>
        /// Function to intializing all windows messages
        /// </summary>
        /// <param name="msg"> windows message of the WndProc</param>
        /// <returns></returns>
        public IntPtr WndProc(System.Windows.Forms.Message msg)
        {
            try
            {
                if (msg.Msg == Constants.CopyDataMessage)//74
                {
                    _logger.WriteLog(EventLevel.Informational, "EventWindowHandler::WndProc Received windows message for Scheduler");
                    // LParam points to the sender's copy-data structure, and its string is
                    // marshalled into managed memory before the reply below.
                    CopyDataStruct copyDataStruct = (CopyDataStruct)Marshal.PtrToStructure(msg.LParam, typeof(CopyDataStruct));
                    String _message = copyDataStruct.lpData;
                    // Replying with 1 before raising any event lets the sending process continue
                    // while subscribers handle the message, since the string has already been
                    // copied out.
                    WinApi.ReplyMessage(1);
                    // Routing is by substring: a message containing either marker goes to the
                    // power scheduler, one containing CalibrationReminder goes to the reminder
                    // event, and anything else goes to LBLSchedulerMessageEvent. A message that
                    // passes more than one test goes only to the first.
                    if (_message.Contains("#640") || _message.Contains("#643"))
                    {
                        PowerSchedulerMessageEvent?.Invoke(_message);
                    }
                    else if (_message.Contains("CalibrationReminder"))
                    {
                        CalibrationReminderEvent?.Invoke(_message);
                    }
                    else
                    {
                        LBLSchedulerMessageEvent?.Invoke(_message);
                    }
                }
                if (msg.Msg == Constants.DisplayChange)//WM_DISPLAYCHANGE
                {
                    _logger.WriteLog(EventLevel.Informational, "Display Change Message received !!!");
                    // A display change does not set _deviceChanged, so when its timer fires
                    // HandleDeviceChange takes the display-mode branch, unless a monitor message
                    // has set the flag in the meantime.
                    OnDisplayModeChangeOccured();
                    // Blocks the message thread for Constants.OneSec after starting the timer;
                    // other messages wait until it returns.
                    Thread.Sleep(Constants.OneSec);
                    return IntPtr.Zero;
                }
                if (msg.Msg == WM_DEVICECHANGE)//DEVICE_CHANGE_MESSAGE
                {
                    _logger.WriteLog(EventLevel.Informational, "Device Change Message received !!!");
                    // WParam carries the device-change event code. Only arrival and
                    // remove-complete are handled, and any other code just returns zero.
                    switch ((int)msg.WParam)
                    {
                        case DeviceNotification.DBT_DEVICEARRIVAL:
                            // One notification can pass both the monitor test and the USB test, in
                            // which case both debounce paths are started.
                            if (DeviceNotification.IsMonitor(msg.LParam))
                            {
                                // The flag and state are set before the timer is started, so the
                                // callback sees them.
                                _deviceChanged = true;
                                displayChangeEvent = DisplayAddRemoveEvents.DisplayAdded;
                                OnDisplayChangeOccured();

                                _logger.WriteLog(EventLevel.Informational, "Monitor " + ((int)msg.WParam == DeviceNotification.DBT_DEVICEARRIVAL ? "arrived" : "removed"));
                            }
                            if (DeviceNotification.IsUSBDevice(msg.LParam))
                            {
                                usbChangeEvent = DisplayAddRemoveEvents.DisplayAdded;
                                OnCameraChangesOccuredTimer();
                                _logger.WriteLog(EventLevel.Informational, "Camera/USB device " + ((int)msg.WParam == DeviceNotification.DBT_DEVICEARRIVAL ? "arrived" : "removed"));
                            }
                            break;
                        case DeviceNotification.DBT_DEVICEREMOVECOMPLETE:
                            if (DeviceNotification.IsMonitor(msg.LParam))
                            {
                                _deviceChanged = true;
                                displayChangeEvent = DisplayAddRemoveEvents.DisplayRemoved;
                                OnDisplayChangeOccured();

                                _logger.WriteLog(EventLevel.Informational, "Monitor " + ((int)msg.WParam == DeviceNotification.DBT_DEVICEARRIVAL ? "arrived" : "removed"));
                            }
                            if (DeviceNotification.IsUSBDevice(msg.LParam))
                            {
                                usbChangeEvent = DisplayAddRemoveEvents.DisplayRemoved;
                                OnCameraChangesOccuredTimer();
                                _logger.WriteLog(EventLevel.Informational, "Camera/USB device " + ((int)msg.WParam == DeviceNotification.DBT_DEVICEARRIVAL ? "arrived" : "removed"));
                            }
                            break;
                    }
                    return IntPtr.Zero;
                }

                WinApi.ReplyMessage(0);
            }
            catch (Exception exception)
            {
                // Any exception, including one thrown by a scheduler subscriber, is logged, and
                // the message still returns zero.
                _logger.LogException(exception);
            }
            return IntPtr.Zero;
        }

        internal void OnDisplayChangeOccured()
        {
            _logger.WriteLog(EventLevel.Informational, $"On Display Change Occurred @: {DateTime.Now}");

            // Only the first message of a burst creates a timer; later ones are logged and
            // dropped, though the state fields set by WndProc still change. The timer fires once,
            // because its callback disables and disposes it.
            if (displayChangeTimer == null)
            {
                displayChangeTimer = new System.Timers.Timer(Constants.TwoSec); //2 seconds
                displayChangeTimer.Elapsed += DisplayChangeTimerElapsed;
                displayChangeTimer.Enabled = true;
                _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"Creating a new timer @: {DateTime.Now}");
            }
            else
            {
                _logger.WriteLog(EventLevel.Informational, "Timer already running.Hence not considering this event");
            }
        }

        
        internal void OnDisplayModeChangeOccured()
        {
            _logger.WriteLog(EventLevel.Informational, $"On Display Mode Change Occurred @: {DateTime.Now}");

            // This timer is separate from displayChangeTimer, but both callbacks run
            // HandleDeviceChange, which decides by _deviceChanged rather than by which timer
            // fired.
            if (displayModeChangeTimer == null)
            {
                displayModeChangeTimer = new System.Timers.Timer(Constants.TwoSec); //2 seconds
                displayModeChangeTimer.Elapsed += DisplayModehangeTimerElapsed;
                displayModeChangeTimer.Enabled = true;
                _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"Creating a new display mode change timer @: {DateTime.Now}");
            }
            else
            {
                _logger.WriteLog(EventLevel.Informational, "Timer display mode already running.Hence not considering this event");
            }
        }

        void DisplayChangeTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The field is cleared before handling, so a message arriving during
            // HandleDeviceChange starts a new timer instead of being dropped.
            if (displayChangeTimer != null)
            {
                displayChangeTimer.Enabled = false;
                displayChangeTimer.Dispose();
                displayChangeTimer = null;
                HandleDeviceChange();

                // Clearing the flag after handling means the next display-change message is
                // treated as a mode change, unless another monitor message arrives first.
                _deviceChanged = false;
            }
        }

        void DisplayModehangeTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (displayModeChangeTimer != null)
            {
                displayModeChangeTimer.Enabled = false;
                displayModeChangeTimer.Dispose();
                displayModeChangeTimer = null;
                HandleDeviceChange();

                _deviceChanged = false;
            }
        }


        internal void OnCameraChangesOccuredTimer()
        {
            _logger.WriteLog(EventLevel.Informational, $"On USB Change Occurred @: {DateTime.Now}");
            if (usbChangeTimer == null)
            {
                // USB changes use the ThreeSec interval and their own timer, independent of the
                // monitor path.
                usbChangeTimer = new System.Timers.Timer(Constants.ThreeSec);
                usbChangeTimer.Elapsed += OnCameraChangesOccured;
                usbChangeTimer.Enabled = true;
                _logger.WriteLog(EventLevel.Informational, $"Creating a new timer @: {DateTime.Now}");
            }
            else
            {
                _logger.WriteLog(EventLevel.Informational, "Timer already running.Hence not considering this event");
            }
        }

        private void OnCameraChangesOccured(Object sender, ElapsedEventArgs e)
        {
            _logger.WriteLog(EventLevel.Informational, "OnCameraChangesOccured - Start");
            if (usbChangeTimer != null)
            {
                usbChangeTimer.Enabled = false;
                usbChangeTimer.Dispose();
                usbChangeTimer = null;
                // Reports the last USB state recorded by WndProc as a DeviceType.Usb connection
                // change.
                switch (usbChangeEvent)
                {
                    case DisplayAddRemoveEvents.DisplayRemoved:
                        _logger.WriteLog(EventLevel.Informational, "-----DisplayRemoved----");
                        DeviceChanged?.Invoke(DeviceType.Usb, ConnectionStatus.Disconnected);
                        break;
                    case DisplayAddRemoveEvents.DisplayAdded:
                        _logger.WriteLog(EventLevel.Informational, "-----DisplayAdded----");
                        DeviceChanged?.Invoke(DeviceType.Usb, ConnectionStatus.Connected);
                        break;
                }
            }
        }

        /// <summary>
        ///  Function to initialize the device change and display mode change function based on the message
        /// </summary>
        void HandleDeviceChange()
        {
            _logger.WriteLog(EventLevel.Informational, $"......HandleDeviceChange.... @: {DateTime.Now}");
            _logger.WriteLog(EventLevel.Informational, $"......HandleDeviceChange _deviceChanged: {_deviceChanged} displayChangeEvent{displayChangeEvent}.... @: {DateTime.Now}");
            try
            {
                // True when a monitor was added or removed since the last handled timer; false
                // means a display-change message started the timer.
                if (_deviceChanged)//DEVICE_CHANGE_MESSAGE
                {
                    switch (displayChangeEvent)
                    {
                        case DisplayAddRemoveEvents.DisplayRemoved:
                            _logger.WriteLog(EventLevel.Informational, "-----DisplayRemoved----");
                            DeviceChanged?.Invoke(DeviceType.Monitor, ConnectionStatus.Disconnected);
                            break; ;
                        case DisplayAddRemoveEvents.DisplayAdded:
                            _logger.WriteLog(EventLevel.Informational, "-----DisplayAdded----");
                            DeviceChanged?.Invoke(DeviceType.Monitor, ConnectionStatus.Connected);
                            break;
                    }
                } 
                else //DISPLAY_CHANGE_MESSAGE
                {
                    // DisplayModeChanged fires on every display-change path. The typed event then
                    // reports DisplayMode if the topology changed and ResolutionChange otherwise.
                    DisplayModeChanged?.Invoke();
                    if (IsDisplayModeChanged())
                    {
                        DisplayModeChangedWithChangeType?.Invoke(ChangeEventType.DisplayMode);
                        _logger.WriteLog(EventLevel.Informational, $"-----DpiResolutionChanged - {ChangeEventType.DisplayMode}-----");
                    }
                    else
                    {
                        DisplayModeChangedWithChangeType?.Invoke(ChangeEventType.ResolutionChange);
                        _logger.WriteLog(EventLevel.Informational, $"-----DpiResolutionChanged - {ChangeEventType.ResolutionChange}-----");
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.LogException(exception);
            }
        }

        /// <summary>
        /// function to check if ther is change in the display mode
        /// </summary>
        /// <returns></returns>
        bool IsDisplayModeChanged()
        {
            bool _isChanged = false;
            DisplayConfigTopologyId _mode  = DisplayUtil.GetDisplayMode();
            _logger.WriteLog(EventLevel.Informational, $"Display Mode -> Current :{_displayMode}  New :{_mode}");
            // Example: if the cached topology is A and the current one is B, this returns true and
            // caches B. A later call with the topology still at B returns false, which
            // HandleDeviceChange reports as ResolutionChange.
            if (_displayMode != _mode)
            {
                _isChanged = true;
                _displayMode = _mode;
            }
            return _isChanged;
        }

    }
}
