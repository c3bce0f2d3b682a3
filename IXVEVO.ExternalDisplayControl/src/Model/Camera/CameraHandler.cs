/*
 * Finds cameras whose name and device path match a fixed list, streams live video from the chosen
 * one on a background thread, and republishes each frame as a frozen WriteableBitmap. It also
 * reads, writes and resets image and camera properties such as brightness, zoom, pan and tilt.
 * Every device call goes through one static MFCameraHandler that each method creates lazily when
 * it is null; only StopCamera disposes and clears it, so all instances share it. Face AE calls are
 * routed by a flag that GetFaceAESupportStatus sets, so that probe should run before the face AE
 * getters and setters. AI camera features go through AICameraSettings or through monitor VCP
 * commands keyed by serial number, and the chosen field of view is kept in the current user's
 * registry.
 */
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Model.Camera.Realtek;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.MediaFoundation;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;
using IXVEVO.ExternalDisplayControl.MediaFoundation.Model;
using IXVEVO.ExternalDisplayControl.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Threading;

namespace IXVEVO.ExternalDisplayControl.Model.Camera
{
    /// <summary>
    /// Class responsible for handling the camera operations
    /// </summary>
    public class CameraHandler : ICameraHandler
    {
        /// <summary>
        /// Gets the logger
        /// </summary>
        private protected ILogger Logger { get { return _logger; } }

        #region Private Properties
        /// <summary>
        /// Taken from CreatorFactory in the constructor and used for every log line; it is never
        /// reassigned afterwards.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Static, so every CameraHandler instance shares one device layer. Null means it has not
        /// been built yet or StopCamera has disposed it, and nearly every method rebuilds it on
        /// demand with the same null check.
        /// </summary>
        private static MFCameraHandler _cameraHandler;
        /// <summary>
        /// The camera-type flag. It is written only by GetFaceAESupportStatus. While it holds its
        /// default false, the face AE getters and setters use the static fallback API instead of
        /// the shared handler.
        /// </summary>
        private bool _isSunPlusCamera;
        /// <summary>
        /// Replaced by a new list on each GetAllCameraDevices call and returned directly, so each
        /// enumeration starts from empty.
        /// </summary>
        private List<MFDevice> _filterCollection;
        /// <summary>
        /// Null before the first start and after StopCamera. StartCamera checks IsAlive on it so
        /// that no second streaming thread is created while one is running.
        /// </summary>
        private Thread _cameraStreamingThread;
        /// <summary>
        /// Starts unsignalled. StartCamera resets it and StopCamera sets it; the streaming thread
        /// blocks on it between starting the stream and asking for the stop.
        /// </summary>
        private readonly ManualResetEvent _streamingStopEvent = new ManualResetEvent(false);
        #endregion

        /// <summary>
        /// The on camera started
        /// </summary>
        public event EventHandler<WriteableBitmap> OnCameraStarted;

        /// <summary>
        /// The on camera initialized
        /// </summary>
        public event EventHandler<bool> OnCameraInitialized;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public CameraHandler()
        {
            //initialize the all variables here
            _logger = CreatorFactory.loggerInstance;
        }

        #endregion

        #region Public Methods

        #region Camera Start/Stop Methods

        /// <summary>
        /// Creates the collection of all Camera Device to handle the live streaming
        /// </summary>
        public List<MFDevice> GetAllCameraDevices()
        {
            // A fresh list per call keeps devices from an earlier enumeration out of the result.
            // If anything below throws, the devices already added are still returned.
            _filterCollection = new List<MFDevice>();
            try
            {
                // Asks the device layer for every capture device currently present; the filtering
                // below decides which ones are kept.
                MFDevice[] cameraConnectedDevice = MFController.GetDevices();
                // A null result and an empty array both take the warning branch, and an empty list
                // is returned.
                if (cameraConnectedDevice != null && cameraConnectedDevice.Count() > 0)
                {
                    foreach (MFDevice device in cameraConnectedDevice)
                    {
                        // Every device is logged before filtering, so cameras that are rejected
                        // still show up in the log with their path.
                        _logger.WriteLog(EventLevel.Informational, "CameraHandler::GetAllCameraDevices - Name:" + device.Name + ", DevicePath:" + device.DevicePath);
                        //Do not make the changes to this code here. Start
                        #region
                        if ((device.Name == "IXVEVO Display Camera" && (
                            device.DevicePath.Contains("vid_0408&pid_5458") || 
                            device.DevicePath.ToLower().Contains("vid_0408&pid_5452") ||   
                            device.DevicePath.ToLower().Contains("vid_0408&pid_5455") ||
                            device.DevicePath.ToLower().Contains("vid_0408&pid_5459") ||
                            device.DevicePath.ToLower().Contains("vid_0408&pid_5492")))
                            // AI_CAM
                            || (device.Name == "IXVEVO Display 5MP AI HDR camera" && device.DevicePath.ToLower().Contains("vid_03f0&pid_06b5")))
                        {
                            //Do not make the changes to this code here. End
                            //check for media type support and add to list only if there is at least one supported media type
                            //otherwise do not add it to list
                            if (MFController.GetSupportedMediaProfileIndex(device, _logger))
                            {
                                // A device is kept only when its exact name matches, its path
                                // contains one of the listed ID substrings, and
                                // GetSupportedMediaProfileIndex finds at least one usable media
                                // type. For example, a matching name with an unlisted path goes to
                                // the warning branch instead.
                                _filterCollection.Add(device);
                            }
                            else
                            {
                                // The name and path matched but no usable media type was found, so
                                // the device is logged and left out of the list.
                                _logger.WriteLog(EventLevel.Error, "CameraHandler::GetAllCameraDevices - No Supported media type found in camera ");
                            }
                        }
                        //Do not make the changes to this code here. Start
                        #endregion
                        //Do not make the changes to this code here. End
                        else
                        {
                            // Devices with a non-matching name or path are logged with their
                            // details and skipped.
                            _logger.WriteLog(EventLevel.Warning, "CameraHandler::GetAllCameraDevices - No supported camera found,"
                                + "Name:" + device.Name + ", DevicePath:" + device.DevicePath);
                        }
                    }
                }
                else
                {
                    // Nothing was enumerated, so the method returns the empty list created above.
                    _logger.WriteLog(EventLevel.Warning, "CameraHandler::GetAllCameraDevices - No camera device found");
                }
                _logger.WriteLog(EventLevel.Informational, "CameraHandler::GetAllCameraDevices - End");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller gets the partial list and no
                // exception.
                _logger.LogException(ex);
            }
            return _filterCollection;
        }

        /// <summary>
        /// Start Camera streaming
        /// </summary>
        /// <param name="camera">Webcam which need to start</param>
        /// <returns>true/false</returns>
        public bool StartCamera(MFDevice camera)
        {
            try
            {
                // Only the shared handler creation, the event wiring and the thread start can fail
                // here; any failure is caught below and reported as false.
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside StartCamera");
                
                // Frame and initialization events are wired here, also when the shared handler was
                // created first by a property getter or setter.
                if (_cameraHandler == null)
                {
                    // Built lazily here too, because StopCamera may have cleared the shared
                    // handler since the last start.
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // Removing before adding leaves exactly one subscription per handler. Without
                // this, repeated StartCamera calls on the same handler would raise OnCameraStarted
                // several times for each frame.
                _cameraHandler.OnNewFrameArrived -= OnCameraFrameReceived;
                _cameraHandler.OnCameraInitialized -= CameraHandler_OnCameraInitialized;
                _cameraHandler.OnNewFrameArrived += OnCameraFrameReceived;
                _cameraHandler.OnCameraInitialized += CameraHandler_OnCameraInitialized;

                // A live thread means a stream is already running. The method reports success
                // without starting a second stream, and the camera argument is ignored in that
                // case.
                if (_cameraStreamingThread != null && _cameraStreamingThread.IsAlive)
                {
                    _logger.WriteLog(EventLevel.Warning, "CameraHandler : StartCamera - streaming already active");
                    return true;
                }

                // This must happen before the thread starts. A Set left over from an earlier
                // StopCamera would otherwise let the new thread pass WaitOne at once and stop the
                // stream it just started.
                _streamingStopEvent.Reset();
                // The lambda captures this local instead of the static field, so the thread still
                // reaches the same instance after StopCamera sets the field to null.
                MFCameraHandler handler = _cameraHandler;
                _cameraStreamingThread = new Thread(() =>
                {
                    // Streaming starts at a fixed 640 by 360 size. The thread then parks on the
                    // stop event and calls RequestStop only after StopCamera signals it, so the
                    // whole stream lifetime belongs to this one thread.
                    handler.SetStreaming(camera, 640, 360);
                    _streamingStopEvent.WaitOne();
                    handler.RequestStop();
                });
                // TrySetApartmentState returns false rather than throwing when the state cannot be
                // applied, and that result is ignored here.
                _cameraStreamingThread.TrySetApartmentState(ApartmentState.MTA);
                // As a background thread it does not keep the process alive when the application
                // exits.
                _cameraStreamingThread.IsBackground = true;
                _cameraStreamingThread.Start();
                // True means the thread was started, not that frames are flowing; the initialized
                // event reports that later.
                return true;
            }
            catch (Exception ex)
            {
                // Setup failures are logged and reported to the caller as false.
                _logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Stops all the camera streaming
        /// </summary>
        /// <returns>true/false</returns>
        public bool StopCamera()
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler:StopCamera");
                // With no shared handler there is nothing to stop. Only the thread reference is
                // cleared, and the method still returns true.
                if (_cameraHandler != null)
                {
                    // Releases the streaming thread from WaitOne so that it calls RequestStop on
                    // the handler it captured.
                    _streamingStopEvent.Set();

                    if (_cameraStreamingThread != null && _cameraStreamingThread.IsAlive)
                    {
                        // Waits at most five seconds. On a timeout it only logs and goes on to
                        // dispose, so the thread may still be inside RequestStop while Dispose
                        // runs.
                        if (!_cameraStreamingThread.Join(TimeSpan.FromSeconds(5)))
                        {
                            _logger.WriteLog(EventLevel.Warning, "CameraHandler:StopCamera - streaming thread did not terminate in time");
                        }
                    }

                    // Unhooking before Dispose keeps late frames or init notifications from this
                    // handler from reaching this object's events.
                    _cameraHandler.OnNewFrameArrived -= OnCameraFrameReceived;
                    _cameraHandler.OnCameraInitialized -= CameraHandler_OnCameraInitialized;
                    _cameraHandler.Dispose();
                    // Clearing the static field makes the next call from any instance build a
                    // fresh handler.
                    _cameraHandler = null;
                }
                // Cleared on both paths, so the next StartCamera always creates a new thread.
                _cameraStreamingThread = null;
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                // Exceptions from joining or disposing are logged and reported as false.
                return false;
            }
        }

        /// <summary>
        /// Cameras the handler on camera initialized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">if set to <c>true</c> [e].</param>
        private void CameraHandler_OnCameraInitialized(object sender, bool e)
        {
            try
            {
                // Passes the initialization result on with the original sender.
                OnCameraInitialized?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                // If a subscriber throws, the failure is logged and the whole event is raised
                // again through the WPF dispatcher at Send priority. Subscribers that ran before
                // the one that threw therefore receive it a second time.
                _logger.LogException(ex);
                // With no WPF application or dispatcher, the retry is skipped and the failure is
                // only logged.
                if (Application.Current?.Dispatcher != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        OnCameraInitialized?.Invoke(sender, e);
                    }), System.Windows.Threading.DispatcherPriority.Send);
                }
            }
        }

        /// <summary>
        /// Executed when a new frame is received for live streaming
        /// </summary>
        private void OnCameraFrameReceived(object sender, BitmapSource e)
        {
            try
            {
                // Copies the incoming frame into a new WriteableBitmap, so each frame raised to
                // subscribers is a separate object.
                WriteableBitmap writeableBitmap = new WriteableBitmap(e);

                // A frozen WPF object is read-only and can be read from any thread. That is what
                // lets this bitmap, created on the streaming side, be handed to the dispatcher
                // below.
                writeableBitmap.Freeze();

                try
                {
                    // The sender is this CameraHandler, not the underlying MFCameraHandler that
                    // produced the frame.
                    OnCameraStarted?.Invoke(this, writeableBitmap);
                }
                catch (Exception e1)
                {
                    // This uses the same retry as the initialized event: the frame is raised again
                    // on the dispatcher at Send priority, and subscribers that had already run see
                    // it twice.
                    _logger.LogException(e1);
                    if (Application.Current?.Dispatcher != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OnCameraStarted?.Invoke(this, writeableBitmap);
                        }), System.Windows.Threading.DispatcherPriority.Send);
                    }
                }
            }
            catch (Exception ex)
            {
                // If copying the frame fails, the error is logged and that frame is dropped.
                _logger.LogException(ex);
            }
        }

        #endregion

        #region Face AE

        /// <summary>
        /// Get whether Face AE is supported or not
        /// </summary>
        /// <param name="deviceID">Camera's Device ID</param>
        /// <returns>true/false</returns>
        public bool GetFaceAESupportStatus(string deviceID)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : GetFaceAESupportStatus");
            // Stays false unless one of the two APIs answers the face AE query.
            bool retValue = false;
            try
            {
                if (_cameraHandler == null)
                {
                    // Built lazily because this probe can run before any stream has started.
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // The shared handler is asked first. Its answer only decides support here: the
                // face AE value it reports is passed on as the ref argument to the fallback call.
                if (_cameraHandler.GetFaceAEStatus(deviceID, out bool faceAEStatus))
                {
                    // This flag steers GetFaceAEStatus and SetFaceAEStatus afterwards; when the
                    // handler answers here, those methods also go through the handler.
                    _isSunPlusCamera = true;
                    retValue = true;
                    _logger.WriteLog(EventLevel.Informational, "CameraHandler : GetFaceAESupportStatus : Face AE available in Sunplus Camera API");
                }
                else if (RealtekCameraAPI.GetFaceAE(ref faceAEStatus))
                {
                    // Reached only when the handler query fails and the static fallback API
                    // succeeds, so later face AE calls use the fallback.
                    _isSunPlusCamera = false;
                    retValue = true;
                    _logger.WriteLog(EventLevel.Informational, "CameraHandler : GetFaceAESupportStatus : Face AE available in Realtek Camera API");
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            // False when neither API reports support or when either call throws; the camera-type
            // flag then keeps its previous value.
            return retValue;
        }

        /// <summary>
        /// Get Face AE status
        /// </summary>
        /// <param name="faceAEStatus">true - if set, false - if not set</param>
        /// <returns>true/false</returns>
        public bool GetFaceAEStatus(string deviceID, out bool faceAEStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetFaceAEStatus");
            // The out value is given a defined false first, so it has a value on every path,
            // including exceptions.
            faceAEStatus = false;
            bool retValue = false;
            try
            {
                if (_cameraHandler == null)
                {
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // The route depends on the last GetFaceAESupportStatus result; if that probe was
                // never called, the flag is false and the fallback API is used.
                if (_isSunPlusCamera)
                {
                    // On this route the return value says whether the query succeeded, and the
                    // setting itself comes back in faceAEStatus.
                    retValue = _cameraHandler.GetFaceAEStatus(deviceID, out faceAEStatus);
                    _logger.WriteLog(EventLevel.Informational, string.Format("CameraHandler : GetFaceAEStatus : Sunplus FaceAE status is {0}", retValue));
                }
                else
                {
                    retValue = RealtekCameraAPI.GetFaceAE(ref retValue);
                    _logger.WriteLog(EventLevel.Informational, string.Format("CameraHandler : GetFaceAEStatus : Realtek FaceAE status is {0}", retValue));
                }
            }
            catch (Exception e)
            {
                // Exceptions leave the defaults, so the caller sees false and a false status.
                _logger.LogException(e);
            }
            return retValue;
        }

        /// <summary>
        /// Get FaceAE status 
        /// </summary>
        /// <param name="deviceID">deviceID</param>
        /// <returns>FaceAE status</returns>
        public bool GetFaceAEStatus(string deviceID)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetFaceAEStatus");

            bool faceAEStatus = false;
            bool result = false;
            try
            {
                if (_cameraHandler == null)
                {
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // This uses the same routing as the overload with an out parameter, and it returns
                // the result of the call made through whichever API the flag picks.
                if (_isSunPlusCamera)
                {
                    result = _cameraHandler.GetFaceAEStatus(deviceID, out faceAEStatus);
                    _logger.WriteLog(EventLevel.Informational, $"CameraHandler : GetFaceAEStatus : Sunplus FaceAE status is {result}");
                }
                else
                {
                    result = RealtekCameraAPI.GetFaceAE(ref result);
                    _logger.WriteLog(EventLevel.Informational, $"CameraHandler : GetFaceAEStatus : Realtek FaceAE status is {result}");
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            return result;
        }

        /// <summary>
        /// Set Face AE
        /// </summary>
        /// <param name="bValue">true - if set, false - if not set</param>
        /// <returns>true/false</returns>
        public bool SetFaceAEStatus(string deviceID, bool bValue)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetFaceAEStatus");

            // Stays false if either setter throws.
            bool result = false;
            try
            {
                if (_cameraHandler == null)
                {
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // The flag set by the earlier support probe decides the route. For example, after
                // the handler answered that probe, a request with true goes to the private setter
                // below.
                if (_isSunPlusCamera)
                {
                    result = SetSunPlusFaceAE(deviceID, bValue);
                    // This text is only for the log; the method returns the boolean itself.
                    string resultStatus = result ? "Succeeded" : "Failed";
                    _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetFaceAEStatus : Set Face AE status is " + resultStatus);
                }
                else
                {
                    // The fallback route takes only the requested value, with no device ID.
                    result = RealtekCameraAPI.SetFaceAE(bValue);
                    string resultStatus = result ? "Succeeded" : "Failed";
                    _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetFaceAEStatus : Set Face AE status is " + resultStatus);
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            return result;
        }

        /// <summary>
        /// Set SunPlus Face AE
        /// </summary>
        /// <param name="bValue">true/false</param>
        /// <returns>true/false</returns>
        private bool SetSunPlusFaceAE(string deviceID, bool bValue)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetSunPlusFaceAE");
            // Checked again because this private setter does not rely on its caller having created
            // the handler.
            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }
            // The handler's setter takes the value first and the device ID second, the opposite
            // order from the public method.
            bool result = _cameraHandler.SetFaceAEStatus(bValue, deviceID);
            _logger.WriteLog(EventLevel.Informational, $"CameraHandler : SetSunPlusFaceAE : SetSunPlusFaceAE {result}");
            return result;
        }

        #endregion

        #region Video Control Properties

        /// <summary>
        /// These getters are thin wrappers around GetVideoControlProperty, so the availability and
        /// current-value rules described there apply to each of them.
        /// </summary>
        public bool GetBrightnessStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetVideoControlProperty(deviceID, VideoProcAmpProperty.Brightness, out cameraPropertyValues);
        }

        /// <summary>
        /// Passing a null camera control property means only the video branch of
        /// SetCameraAndVideoControlProperty runs, and its result is what gets returned.
        /// </summary>
        public bool SetBrightnessStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, VideoProcAmpProperty.Brightness, default(CameraControlProperty?), value);
        }

        public bool GetContrastStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetVideoControlProperty(deviceID, VideoProcAmpProperty.Contrast, out cameraPropertyValues);
        }

        /// <summary>
        /// Contrast takes the plain video path, with no flag handling.
        /// </summary>
        public bool SetContrastStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, VideoProcAmpProperty.Contrast, default(CameraControlProperty?), value);
        }

        public bool GetSaturationStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetVideoControlProperty(deviceID, VideoProcAmpProperty.Saturation, out cameraPropertyValues);
        }

        /// <summary>
        /// Saturation takes the plain video path, with no flag handling.
        /// </summary>
        public bool SetSaturationStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, VideoProcAmpProperty.Saturation, default(CameraControlProperty?), value);
        }

        public bool GetWhiteBalanceStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetVideoControlProperty(deviceID, VideoProcAmpProperty.WhiteBalance, out cameraPropertyValues);
        }

        /// <summary>
        /// White balance gets flag handling in SetCameraAndVideoControlProperty: a value of 1
        /// selects automatic mode and any other value selects manual mode.
        /// </summary>
        public bool SetWhiteBalanceStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, VideoProcAmpProperty.WhiteBalance, default(CameraControlProperty?), value);
        }

        public bool GetBackLightCompensationStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetVideoControlProperty(deviceID, VideoProcAmpProperty.BacklightCompensation, out cameraPropertyValues);
        }

        /// <summary>
        /// Unlike the other setters, this one bypasses SetCameraAndVideoControlProperty and goes
        /// through SetAwbStatus, which reduces the value to 0 or 1.
        /// </summary>
        public bool SetBackLightCompensationStatus(string deviceID, int value)
        {
            return SetAwbStatus(deviceID, value);
        }

        /// <summary>
        /// Writes backlight compensation with an explicit flag; it is reached only through
        /// SetBackLightCompensationStatus.
        /// </summary>
        private bool SetAwbStatus(string deviceID, int value)
        {
            // Any value other than 1 becomes 0. For example, 1 stays 1, while 2 or -1 are written
            // as 0.
            if (value != 1)
            {
                value = 0;
            }
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetVideoControlProperty");

            bool result;

            // The flag is always Manual, so the device receives the given value and is not
            // switched into automatic mode.
            VideoProcAmpFlags flags = VideoProcAmpFlags.Manual;

            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }
            // Uses the handler overload that takes flags, unlike the plain video setter path.
            result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.BacklightCompensation, value, flags, deviceID);

            _logger.WriteLog(EventLevel.Informational, $"CameraHandler::SetAwbStatus AutoWhite balance with value {value} and status is {result}");
            return result;
        }

        #endregion

        #region Camera Control Properties

        /// <summary>
        /// Goes through GetCameraControlProperty, which caps the zoom maximum at 200 and coarsens
        /// its step.
        /// </summary>
        public bool GetZoomStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetCameraControlProperty(deviceID, CameraControlProperty.Zoom, out cameraPropertyValues);
        }

        /// <summary>
        /// Passing a null video property means only the camera control branch runs and its result
        /// is returned.
        /// </summary>
        public bool SetZoomStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, default(VideoProcAmpProperty?), CameraControlProperty.Zoom, value);
        }

        public bool GetTiltStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetCameraControlProperty(deviceID, CameraControlProperty.Tilt, out cameraPropertyValues);
        }

        /// <summary>
        /// Tilt takes the same camera-control-only path as zoom.
        /// </summary>
        public bool SetTiltStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, default(VideoProcAmpProperty?), CameraControlProperty.Tilt, value);
        }

        public bool GetPanStatus(string deviceID, out CameraPropertyValues cameraPropertyValues)
        {
            return GetCameraControlProperty(deviceID, CameraControlProperty.Pan, out cameraPropertyValues);
        }

        /// <summary>
        /// Pan takes the same camera-control-only path as zoom.
        /// </summary>
        public bool SetPanStatus(string deviceID, int value)
        {
            return SetCameraAndVideoControlProperty(deviceID, default(VideoProcAmpProperty?), CameraControlProperty.Pan, value);
        }

        #endregion

        #region FOV

        /// <summary>
        /// Check is camera support FOV
        /// </summary>
        /// <param name="deviceID">Camera's Device ID</param>
        /// <returns>true/false</returns>
        public bool IsFOVSupported(string deviceID)
        {
            bool retValue = false;

            // A null ID gives false. String.Contains is an ordinal, case-sensitive match, so the
            // same ID in upper case also gives false.
            if (deviceID != null)
                retValue = deviceID.Contains("vid_0408&pid_5455");
            // The answer is logged on every call, including calls from GetFOVValue, SetFOVValue
            // and ExecuteCameraReset.
            _logger.WriteLog(EventLevel.Informational, $"CameraHandler : Inside IsFOVSupported : IsFOVSupported {retValue}");
            return retValue;
        }


        /// <summary>
        /// Get FOV type
        /// </summary>
        /// <param name="fovType">FOV type</param>
        /// <returns>true/false</returns>
        public bool GetFOVValue(string deviceID, out FOVType fovType)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetFOVValue");
            bool retValue = false;
            // Wide is the out value when the field of view is not supported. If parsing runs and
            // fails, TryParse sets the out value to the enum's default value instead.
            fovType = FOVType.Wide;
            if (IsFOVSupported(deviceID))
            {
                // The key path is fixed rather than built from deviceID, so every device that
                // passes the support check shares one stored value.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\IXVEVO\ExternalDisplayControl\vid_0408&pid_5455", true);
                // Returns true only when the stored value parses as an FOVType name or number;
                // SetFOVValue is the method that writes it.
                retValue = Enum.TryParse(key?.GetValue("FOVValue").ToString(), out fovType);
                key?.Close();
            }
            return retValue;
        }

        public bool SetFOVValue(string deviceID, FOVType fovType, out CameraPropertyValues cameraPropertyValues)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetFOVValue}");
            bool retValue = false;
            // A fresh values object keeps the out parameter defined even when nothing is applied.
            cameraPropertyValues = new CameraPropertyValues();
            try
            {
                if (_cameraHandler == null)
                {
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // Both conditions must hold: the zoom range must be available and the device must
                // be FOV-capable. Otherwise the method returns false and changes neither the
                // device nor the registry.
                PropertyValue cameraSpecificValues = _cameraHandler.GetCameraPropertyRanges(CameraControlProperty.Zoom, deviceID);
                if (cameraSpecificValues.Available && IsFOVSupported(deviceID))
                {
                    _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetFOVValue : FOV Supported}");
                    // Each field of view maps to a zoom floor: Medium gives 110, Wide gives 100,
                    // and any other value gives 120.
                    cameraPropertyValues.Minimum = fovType switch
                    {
                        FOVType.Medium => 110,
                        FOVType.Wide => 100,
                        _ => 120,
                    };
                    // The current value starts at the minimum because zoom is set to that value
                    // just below.
                    cameraPropertyValues.CurrentValue = cameraPropertyValues.Minimum;
                    // The maximum is capped at 200. For example, a device maximum of 500 becomes
                    // 200, while 160 stays 160.
                    cameraPropertyValues.Maximum = cameraSpecificValues.Max > 200 ? 200 : cameraSpecificValues.Max;
                    // The subtraction and division are integer operations done before the cast and
                    // Ceiling. For example, Wide with a maximum of 200 gives (200 - 100) / 5 = 20,
                    // and Medium gives 90 / 5 = 18.
                    cameraPropertyValues.SteppingDelta = (int)Math.Ceiling((double)((cameraPropertyValues.Maximum - cameraPropertyValues.Minimum) / 5));
                    // Zoom moves to the new floor and pan and tilt return to 0. The results of
                    // these three calls are not checked, so the method still returns true if one
                    // of them fails.
                    _cameraHandler.SetCameraProperty(CameraControlProperty.Zoom, cameraPropertyValues.Minimum, deviceID);
                    _cameraHandler.SetCameraProperty(CameraControlProperty.Pan, 0, deviceID);
                    _cameraHandler.SetCameraProperty(CameraControlProperty.Tilt, 0, deviceID);
                    // Opens the key for writing, or creates it when it does not exist yet.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\IXVEVO\ExternalDisplayControl\vid_0408&pid_5455", true) ??
                                    Registry.CurrentUser.CreateSubKey(@"SOFTWARE\IXVEVO\ExternalDisplayControl\vid_0408&pid_5455", true);
                    // A boxed enum is not an int, so SetValue stores its string form; GetFOVValue
                    // reads that name back with Enum.TryParse.
                    key.SetValue("FOVValue", fovType);
                    retValue = true;
                }
            }
            catch (Exception e)
            {
                // Any exception makes the method return false, even if some of the device writes
                // above had already happened.
                retValue = false;
                _logger.LogException(e);
            }
            return retValue;
        }

        #endregion

        #region Exposure

        public bool ExecuteCameraReset(string deviceID)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside ExecuteCameraReset}");
            // The result reflects only the last step that assigns it, so an earlier failure can be
            // overwritten by a later success.
            bool result = false;
            try
            {
                if (_cameraHandler == null)
                {
                    _cameraHandler = new MFCameraHandler(_logger);
                }
                // A null ID skips every step, and the method returns false.
                if (deviceID != null)
                {
                    // Each video property is reset to its device default only when its range query
                    // reports it available. Properties that are not available are skipped and
                    // leave the result unchanged.
                    PropertyValue cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(VideoProcAmpProperty.Brightness, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.Brightness, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(VideoProcAmpProperty.Contrast, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.Contrast, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(VideoProcAmpProperty.Saturation, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.Saturation, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(VideoProcAmpProperty.WhiteBalance, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.WhiteBalance, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(VideoProcAmpProperty.BacklightCompensation, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetVideoProperty(VideoProcAmpProperty.BacklightCompensation, cameraSpecificValues.Default, deviceID);                        
                    }
                    // The camera controls zoom, tilt and pan follow the same pattern, each going
                    // back to its reported default.
                    cameraSpecificValues = _cameraHandler.GetCameraPropertyRanges(CameraControlProperty.Zoom, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetCameraProperty(CameraControlProperty.Zoom, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetCameraPropertyRanges(CameraControlProperty.Tilt, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetCameraProperty(CameraControlProperty.Tilt, cameraSpecificValues.Default, deviceID);
                    }
                    cameraSpecificValues = _cameraHandler.GetCameraPropertyRanges(CameraControlProperty.Pan, deviceID);
                    if (cameraSpecificValues.Available)
                    {
                        result = _cameraHandler.SetCameraProperty(CameraControlProperty.Pan, cameraSpecificValues.Default, deviceID);
                    }

                    // This probe also updates the camera-type flag, so SetFaceAEStatus below uses
                    // the API that answered it.
                    if (GetFaceAESupportStatus(deviceID))
                    {
                        // The AI camera is excluded here, because its face AE is switched on
                        // through AICameraSettings further down.
                        if (!deviceID.Contains("vid_03f0&pid_06b5"))
                        {
                            result = SetFaceAEStatus(deviceID, true);
                        }
                    }

                    if(IsFOVSupported(deviceID))
                    {
                        // Resetting to Wide also sets zoom to 100 and pan and tilt to 0, which
                        // replaces the defaults written above. Its success does not affect the
                        // result.
                        SetFOVValue(deviceID, FOVType.Wide, out _);
                    }

                    # region AI Specific

                    if(deviceID.Contains("vid_03f0&pid_06b5"))
                    {
                        // For the AI camera, face AE is switched on and auto framing, HDR and
                        // color blur are switched off. The result ends up as the outcome of the
                        // color blur call.
                        result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_FACEAE, true);
                        result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_AUTOFRAMING, false);
                        result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_HDR, false);
                        result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_COLORBLUR, false);
                    }

                    #endregion
                }
            }
            catch(Exception e)
            {
                // An exception stops the remaining steps, and the last result assigned before it
                // is returned.
                _logger.LogException(e);
            }
            return result;
        }

        #endregion

        #region AI Camera Control Properties

        /// <summary>
        /// Gets the AI camera face ae status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="faceAEStatus">if set to <c>true</c> [face ae status].</param>
        /// <returns></returns>
        public bool GetAICameraFaceAEStatus(string deviceID, out bool faceAEStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraFaceAEStatus");
            bool result = false;
            faceAEStatus = false;
            // Only IDs containing the AI camera ID substring are queried. A null, empty or
            // different ID returns false with the status set to false.
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraFaceAEStatus : AI Features is supported");
                // This is true only when the AICameraSettings query succeeds and the feature is
                // on, as worked out in GetAICameraFeatureStatus.
                result= GetAICameraFeatureStatus(CameraAIFeature.HPFI_CMD_FACEAE, out faceAEStatus);
            }
            return result;
        }

        /// <summary>
        /// Gets the AI camera auto framing status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="autoFramingStatus">if set to <c>true</c> [auto framing status].</param>
        /// <returns></returns>
        public bool GetAICameraAutoFramingStatus(string deviceID, out bool autoFramingStatus)
        {
            bool result = false;
            autoFramingStatus = false;
            // Auto framing uses the same device-ID guard as the other AI getters.
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                result = GetAICameraFeatureStatus(CameraAIFeature.HPFI_CMD_AUTOFRAMING, out autoFramingStatus);
            }
            return result;
        }

        /// <summary>
        /// Gets the AI camera color blur status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="colorBlurStatus">if set to <c>true</c> [color blur status].</param>
        /// <returns></returns>
        public bool GetAICameraBGBlurStatus(string deviceID, out bool colorBlurStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraBGBlurStatus");
            bool result = false;
            colorBlurStatus = false;
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraBGBlurStatus : AI Features is supported");
                // The background blur query is sent as the color blur feature.
                result = GetAICameraFeatureStatus(CameraAIFeature.HPFI_CMD_COLORBLUR, out colorBlurStatus);
            }
            return result;
        }

        /// <summary>
        /// Gets the AI camera HDR status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="hdrStatus">if set to <c>true</c> [HDR status].</param>
        /// <returns></returns>
        public bool GetAICameraHDRStatus(string deviceID, out bool hdrStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraHDRStatus");
            bool result = false;
            hdrStatus = false;
            // The HDR status is read the same way as the other AI features.
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside GetAICameraHDRStatus : AI Features is supported");
                result = GetAICameraFeatureStatus(CameraAIFeature.HPFI_CMD_HDR, out hdrStatus);
            }
            return result;
        }

        /// <summary>
        /// Sets the AI camera face ae status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="faceAEStatus">if set to <c>true</c> [face ae status].</param>
        /// <returns></returns>
        public bool SetAICameraFaceAEStatus(string deviceID, bool faceAEStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraFaceAEStatus");
            bool result = false;
            // Setters use the same ID guard, so a request for a non-AI camera sends nothing and
            // returns false.
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraFaceAEStatus : AI Features is supported");
                result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_FACEAE, faceAEStatus);
            }
            return result;
        }

        /// <summary>
        /// Sets the AI camera auto framing status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="autoFramingStatus">if set to <c>true</c> [auto framing status].</param>
        /// <returns></returns>
        public bool SetAICameraAutoFramingStatus(string deviceID, bool autoFramingStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraAutoFramingStatus");
            bool result = false;
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraAutoFramingStatus : AI Features is supported");
                // Setting the feature reports success as true, as returned by SetAICameraFeature.
                result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_AUTOFRAMING, autoFramingStatus);
            }
            return result;
        }

        /// <summary>
        /// Sets the AI camera color blur status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="bgBlurStatus">if set to <c>true</c> [bg blur status].</param>
        /// <returns></returns>
        public bool SetAICameraBGBlurStatus(string deviceID, bool bgBlurStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraBGBlurStatus");
            bool result = false;
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraBGBlurStatus : AI Features is supported");
                // The background blur setting is sent as the color blur feature.
                result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_COLORBLUR, bgBlurStatus);
            }
            return result;
        }

        /// <summary>
        /// Sets the AI camera HDR status.
        /// </summary>
        /// <param name="deviceID">The device identifier.</param>
        /// <param name="hdrStatus">if set to <c>true</c> [HDR status].</param>
        /// <returns></returns>
        public bool SetAICameraHDRStatus(string deviceID, bool hdrStatus)
        {
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraHDRStatus");
            bool result = false;
            if (!string.IsNullOrEmpty(deviceID) && deviceID.Contains("vid_03f0&pid_06b5"))
            {
                _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetAICameraHDRStatus : AI Features is supported");
                // Only the AI camera ID reaches the HDR setter.
                result = SetAICameraFeature(CameraAIFeature.HPFI_CMD_HDR, hdrStatus);
            }
            return result;
        }

        /// <summary>
        /// Gets the AI camera auto framing with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool GetAICameraAutoFramingWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // These VCP methods go to the monitor by serial number through MonitorHelper's
            // singleton, not through the camera device. Note that the getter takes the serial
            // number first, while the setter takes the feature first.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AIWebCamAutoFraming, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the AI camera auto framing with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool SetAICameraAutoFramingWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Auto framing is written as a non-continuous VCP feature, with the sub-function value
            // passed as given.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AIWebCamAutoFraming, serialNumber, vcpSubFunction);
        }


        /// <summary>
        /// Gets the AI camera bg blur with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool GetAICameraBGBlurWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Background blur is read through its own VCP master function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AIWebCamBGBlur, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the AI camera bg blur with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool SetAICameraBGBlurWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // Background blur is written through the same VCP master function that the getter
            // reads.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AIWebCamBGBlur, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Gets the AI camera hdr with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool GetAICameraHDRWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // HDR is read through its own VCP master function.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.AIWebCamHDR, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the AI camera hdr with vcp.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="vcpSubFunction">The VCP sub function.</param>
        /// <returns></returns>
        public bool SetAICameraHDRWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            // HDR is written through the same VCP master function that the getter reads.
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.AIWebCamHDR, serialNumber, vcpSubFunction);
        }

        #endregion


        #region HPFI API Dependencies

        public bool GetAICameraFeatureStatus(CameraAIFeature cameraAIFeature, out bool status)
        {
            bool retValue = false;
            status = false;
            try
            {
                // The first argument is null, so no device ID takes part in choosing which camera
                // is queried.
                CameraAIFeatureResult result = AICameraSettings.HPFI_GetCameraAIStatus(null, cameraAIFeature, out status);
                if(result == CameraAIFeatureResult.HPFI_RESULT_SUCCESS)
                {
                    // The method returns the status itself, so true means the call succeeded and
                    // the feature is on. False covers both a feature that is off and a failed
                    // call; on failure, the out value is whatever AICameraSettings wrote.
                    retValue = status;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, $"CamerHandler : Inside GetAICameraFeatureStatus :Could not get {cameraAIFeature} AI camera data. HPFI Result : {result}");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged, and the method returns false.
                _logger.LogException(e);
            }
            return retValue;
        }

        public bool SetAICameraFeature(CameraAIFeature cameraFeature, bool toggleStatus)
        {
            bool retValue = true;
            try
            {
                // As with the getter, the device argument is null.
                CameraAIFeatureResult result = AICameraSettings.HPFI_SetCameraAIProperty(null, cameraFeature, toggleStatus);
                // Any result other than success becomes false and is logged together with the
                // returned result code.
                if (result != CameraAIFeatureResult.HPFI_RESULT_SUCCESS)
                {
                    retValue = false;
                    _logger.WriteLog(EventLevel.Informational, $"CamerHandler : Inside SetAICameraFeature :Could not set {cameraFeature} AI Camera data. HPFI Result : {result}");
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
            }
            return retValue;
        }

        #endregion

        #endregion

        #region DSHOW APIs

        /// <summary>
        /// Gets the value of specified Video Control Property
        /// Use this to get the value of Video Control Properties
        /// Video Control Properties are Brightness, Contrast, Saturation and White Balance
        /// VideoProperty Id is passed to get the details of property and to set the value to camera
        /// </summary>
        /// <param name="deviceID">Camera's Device ID</param>
        /// <param name="videoProcAmpProperty">For which property value is needed</param>
        /// <param name="cameraPropertyValues">Reference to the CameraPropertyValues model, where the value will be returned back.</param>
        /// <returns></returns>
        public bool GetVideoControlProperty(string deviceID, VideoProcAmpProperty videoProcAmpProperty, out CameraPropertyValues cameraPropertyValues)
        {
            _logger.WriteLog(EventLevel.Informational, $"CameraHandler : Inside GetVideoControlProperty {videoProcAmpProperty}");

            // A fresh values object keeps the out parameter defined. When the method returns
            // false, every field keeps its default.
            cameraPropertyValues = new CameraPropertyValues();
            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }

            // Whether the range query reports the property as available decides the return value.
            PropertyValue cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(videoProcAmpProperty, deviceID);
            if (cameraSpecificValues.Available)
            {
                _logger.WriteLog(EventLevel.Informational, $"CameraHandler::GetVideoControlProperty : Supports {videoProcAmpProperty.ToString()} Property");
                // Video properties pass the device range through unchanged, without the cap
                // applied to zoom.
                cameraPropertyValues.Maximum = cameraSpecificValues.Max;
                cameraPropertyValues.Minimum = cameraSpecificValues.Min;
                // If reading the current value fails, the method still returns true, and
                // CurrentValue and IsAuto keep their defaults.
                if (_cameraHandler.GetVideoProperty(videoProcAmpProperty, deviceID, out int result, out VideoProcAmpFlags flags))
                {
                    cameraPropertyValues.CurrentValue = result;
                    // The Auto bit is tested with a mask, so other flag bits do not affect IsAuto.
                    cameraPropertyValues.IsAuto = (flags & VideoProcAmpFlags.Auto) != 0;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the value to specified Video Control Property
        /// Use this to set the value to Video Control Properties
        /// Value is set the camera instantly
        /// </summary>
        /// <param name="deviceID">Camera's Device ID</param>
        /// <param name="videoProcAmpProperty">For which property value has to set</param>
        /// <param name="value">Actual Value to set to camera</param>
        /// <returns>Returns true, if value is correctly set otherwise false</returns>
        public bool SetCameraAndVideoControlProperty(string deviceID, VideoProcAmpProperty? videoProcAmpProperty, CameraControlProperty? cameraControlProperty, int value)
        {
            // Stays false when both properties are null, because neither branch runs.
            bool isSuccess = false;
            _logger.WriteLog(EventLevel.Informational, "CameraHandler : Inside SetVideoControlProperty");
            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }
            if (videoProcAmpProperty != null)
            {
                if (videoProcAmpProperty == VideoProcAmpProperty.WhiteBalance)
                {
                    // The value passes through unchanged, so a value of 1 is both written as the
                    // property and used to select Auto, while any other value selects Manual.
                    VideoProcAmpFlags flags = value == 1 ? VideoProcAmpFlags.Auto : VideoProcAmpFlags.Manual;
                    isSuccess = _cameraHandler.SetVideoProperty(videoProcAmpProperty.Value, value, flags, deviceID);

                }
                else
                {
                    // The other video properties use the overload without flags, so their current
                    // mode is not set here.
                    isSuccess = _cameraHandler.SetVideoProperty(videoProcAmpProperty.Value, value, deviceID);
                }
                _logger.WriteLog(EventLevel.Informational, $"CameraHandler::SetCameraAndVideoControlProperty Set {videoProcAmpProperty} with value {value} and status is {isSuccess}");

            }

            // Both branches can run. When both properties are given, the camera control result
            // overwrites the video result.
            if (cameraControlProperty != null)
            {
                isSuccess = _cameraHandler.SetCameraProperty(cameraControlProperty.Value, value, deviceID);
                _logger.WriteLog(EventLevel.Informational, $"CameraHandler::SetCameraAndVideoControlProperty Set {cameraControlProperty} with value {value} and status is {isSuccess}");

            }

            return isSuccess;
        }

        /// <summary>
        /// Gets the camera Control property like Tilt, Pan, Zoom
        /// </summary>
        /// <param name="deviceID">The camera device identifier.</param>
        /// <param name="cameraControlProperty">The requested camera control property.</param>
        /// <param name="cameraPropertyValues">Reference to the CameraPropertyValues model to return the camera property data.</param>
        /// <returns>Returns true, if it fetches the property values successfully, otherwise false.</returns>
        public bool GetCameraControlProperty(string deviceID, CameraControlProperty cameraControlProperty, out CameraPropertyValues cameraPropertyValues)
        {
            _logger.WriteLog(EventLevel.Informational, $"CameraHandler : Inside GetCameraControlProperty {cameraControlProperty}");

            cameraPropertyValues = new CameraPropertyValues();
            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }
            PropertyValue cameraSpecificValues = _cameraHandler.GetCameraPropertyRanges(cameraControlProperty, deviceID);
            if (cameraSpecificValues.Available)
            {
                _logger.WriteLog(EventLevel.Informational, $"CameraHandler:: Inside GetCameraControlProperty : Supports Zoom Property {cameraControlProperty}");
                // Only zoom gets a capped maximum and a coarsened step; pan and tilt pass the
                // device values through unchanged.
                if (cameraControlProperty == CameraControlProperty.Zoom)
                {
                    // The maximum is capped at 200, the same cap SetFOVValue uses.
                    cameraPropertyValues.Maximum = cameraSpecificValues.Max > 200 ? 200 : cameraSpecificValues.Max;
                    // If the raw range needs more than 5 steps, the delta becomes 5. For example,
                    // a minimum of 100, a maximum of 500 and a step of 1 give 400 steps, so the
                    // delta is 5; a step of 100 gives 4, so 100 is kept. A step of 0 is kept, and
                    // the && prevents a division by zero.
                    cameraPropertyValues.SteppingDelta = (cameraSpecificValues.SteppingDelta > 0) && ((cameraSpecificValues.Max - cameraSpecificValues.Min) / cameraSpecificValues.SteppingDelta) > 5 ? 5 : cameraSpecificValues.SteppingDelta;
                }
                else
                {
                    cameraPropertyValues.Maximum = cameraSpecificValues.Max;
                    cameraPropertyValues.SteppingDelta = cameraSpecificValues.SteppingDelta;
                }
                // The minimum is always the device value; only the maximum and the step are
                // changed above.
                cameraPropertyValues.Minimum = cameraSpecificValues.Min;

                // A failed read leaves CurrentValue at its default, but the method still returns
                // true because the range was available.
                if (_cameraHandler.GetCameraProperty(cameraControlProperty, deviceID, out int result))
                {
                    cameraPropertyValues.CurrentValue = result;
                }

                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// To check whether IXVEVO.Display.Smartcam.UI.exe is open or not
        /// </summary>
        public bool IsSmartCamOpen { get => (_cameraHandler ??= new MFCameraHandler(_logger)).IsSmartCamOpen; set => (_cameraHandler ??= new MFCameraHandler(_logger)).IsSmartCamOpen = value; }

        /// <summary>
        /// Returns whether the property is available and passes out its current flags. The flags
        /// stay None when the property is unavailable; after a failed read, they hold whatever
        /// GetVideoProperty wrote.
        /// </summary>
        public bool GetVideoControlFlag(string deviceID, VideoProcAmpProperty videoProcAmpProperty, out VideoProcAmpFlags videoProcAmpFlags)
        {
            CameraPropertyValues cameraPropertyValues = new CameraPropertyValues();
            if (_cameraHandler == null)
            {
                _cameraHandler = new MFCameraHandler(_logger);
            }
            // Set to None before the range check, so the out parameter has a value on the
            // unavailable path.
            videoProcAmpFlags = VideoProcAmpFlags.None;

            PropertyValue cameraSpecificValues = _cameraHandler.GetVideoPropertyRanges(videoProcAmpProperty, deviceID);
            if (cameraSpecificValues.Available)
            {
                _logger.WriteLog(EventLevel.Informational, $"CameraHandler::GetVideoControlProperty : Supports {videoProcAmpProperty.ToString()} Property");
                cameraPropertyValues.Maximum = cameraSpecificValues.Max;
                cameraPropertyValues.Minimum = cameraSpecificValues.Min;
                // The flags come back through this same out parameter, so a successful read
                // replaces None with the device's flags.
                if (_cameraHandler.GetVideoProperty(videoProcAmpProperty, deviceID, out int result, out videoProcAmpFlags))
                {
                    cameraPropertyValues.CurrentValue = result;
                }
                return true;
            }
            return false;
        }
    }

}
