/*
 * Shows a light overlay window on a monitor that reports webcam VCP features, lets callers change
 * its shape, color, size and transparency, and keeps per-monitor shape settings in an XML file.
 * EnableEnhanceLight validates the size, records the settings in the in-memory
 * ELConfigurationDetails list through SaveELConfiguration, and starts the overlay on its own STA
 * thread. The Change methods then pass their updates to that thread's dispatcher and record them
 * the same way. Only one overlay thread is kept, so starting a new overlay first stops the
 * previous one. The list is written to disk only by SaveXmlSerializedData, which
 * DisableEnhanceLight calls; the constructor, ShowELOnAppInitialization and GetCurrentELDetails
 * read the file through GetSavedELSettings.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.Model.EnhanceLight
{
    public class EnhanceLightHandler : IEnhanceLightHandler
    {
        private readonly DisplayEnumerator _displayEnumerator;
        private readonly ILogger _logger;
        /// <summary>
        /// Added to on the overlay thread when an overlay starts and removed from only by
        /// DisableEnhanceLight; the Change methods look entries up by serial number and take the
        /// first match.
        /// </summary>
        public List<EnhanceLightModel> EnhanceLightModels;
        private readonly DisplayControls _displayControls;
        private readonly string _pathforXml;
        /// <summary>
        /// The single overlay thread; StartELOverlay stops it before creating the next one, and the
        /// Change methods reach the window through its dispatcher.
        /// </summary>
        private Thread _eLThread;
        /// <summary>
        /// Cancelling it closes the current overlay window through the registration made in
        /// StartELOverlay.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Overwritten with the overlay thread's dispatcher by each Change method before use.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// The overlay model most recently created; ShowELOnAppInitialization uses its serial
        /// number and light type to decide which saved shape to reapply.
        /// </summary>
        private EnhanceLightModel _enhanceLightModel;
        /// <summary>
        /// Last value computed by GetMaximumLightSizeValue for whichever monitor and light type it
        /// was asked about; ChangeELSize compares against it before its own full check.
        /// </summary>
        public int MaximumSizeValue;
        /// <summary>
        /// Last value computed by GetMinimumLightSizeValue; left unchanged when the monitor is not
        /// found.
        /// </summary>
        public int MinimumLightSizeValue;
        internal const string ElConfigFile = "ELConfigurationDetails.xml";

        public delegate void OverlayLightSettingsHandler(LightType lightType, System.Windows.Media.Color color, int size);
        /// <summary>
        /// Raised on the overlay thread with the starting settings, after the window is created and
        /// before it is shown.
        /// </summary>
        public event OverlayLightSettingsHandler OverlayLightSettingAction;
        /// <summary>
        /// Per-monitor saved shapes; null after construction when no file could be read, and
        /// recreated by UpdateELConfigurationData on the first save.
        /// </summary>
        public List<ELConfigurationDetails> ELConfigurationDetails { get; set; }
        public EnhanceLightHandler(ILogger logger, DisplayControls displayControls, DisplayEnumerator displayEnumerator)
        {
            _logger = logger;
            _displayControls = displayControls;
            _displayEnumerator = displayEnumerator;
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : Constructor");
            EnhanceLightModels = new List<EnhanceLightModel>();
            // The file lives under the user's LocalAppData folder, in IXVEVO\IXVEVO External
            // Control\ELConfigurationDetails.xml.
            _pathforXml = Path.Combine(System.Environment.GetEnvironmentVariable("LocalAppData"), "IXVEVO", "IXVEVO External Control", ElConfigFile);
            ELConfigurationDetails = new List<ELConfigurationDetails>();

            //Get Saved Enhance Light Details
            ELConfigurationDetails = GetSavedELSettings();
        }

        /// <summary>
        /// Returns true once the settings are recorded and the overlay thread is started. Returns
        /// false when the monitor is unknown, when the size is outside the range for the light
        /// type, or when the monitor lists neither a webcam PID nor a webcam VID VCP feature.
        /// Exceptions are logged and the status reached so far is returned, so a failure while
        /// starting the overlay still returns true.
        /// </summary>
        public bool EnableEnhanceLight(string serialNumber, LightType lightType, Color color, int size)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : EnableEnhanceLight");
            bool status = false;
            _dispatcher = null;
            try
            {
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                {
                    // Example: a Border of size 5 fails because its minimum is 10; both lookups
                    // also refresh the public size fields.
                    if (CheckLightSizeValue(GetMinimumLightSizeValue(serialNumber, lightType), size, GetMaximumLightSizeValue(serialNumber, lightType)))
                    {
                        // VCP features are filled only when absent, because the webcam check below
                        // reads them.
                        if (monitorInfo.VCPMasterFeatures == null || monitorInfo.VCPMasterFeatures.Count == 0)
                        {
                            _displayEnumerator.FillVCPBasedDetails(ref monitorInfo);
                        }
                        _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : Current monitor ID : {monitorInfo.DeviceID}");
                        if (monitorInfo != null && (monitorInfo.VCPMasterFeatures?.Any(feature => feature.MasterFeature == VCPMasterFunction.WebCamPID || feature.MasterFeature == VCPMasterFunction.WebCamVID) ?? false))
                        {
                            Screen screen = GetMonitor(monitorInfo.DeviceName);
                            // Settings are recorded in memory only; nothing is written to the XML
                            // file here.
                            SaveELConfiguration(serialNumber, screen, lightType, color, size);
                            status = true;
                            StartELOverlay(serialNumber, screen, lightType, color, size);
                        }
                    }
                }
                return status;
            }
            catch (Exception e)
            {
                _logger.LogException(e);
                return status;
            }
        }

        /// <summary>
        /// Closes the overlay if one is registered for the serial, then marks the device's enabled
        /// shape disabled and writes the whole list to the XML file. Because one thread hosts the
        /// overlay, StopELOverlay closes whichever overlay is running, not only this device's.
        /// </summary>
        public void DisableEnhanceLight(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : DisableEnhanceLight");
            // Find the device EL model
            var elDeviceModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));
            if (elDeviceModel != null)
            {
                StopELOverlay();
                //Remove from the EL model
                EnhanceLightModels?.Remove(elDeviceModel);
            }

            //Change the current EL status to Disabled
            var elConfigurationDetails = GetELConfigurationofDevice(serialNumber);
            // Iterates over a copy so entries can be replaced in the live list; the disabled copy
            // keeps the type, color and size and is appended at the end.
            elConfigurationDetails?.ShapeDetails.ToList().ForEach(x =>
            {
                if (x.IsEnabled)
                {
                    elConfigurationDetails.ShapeDetails.Add(new ShapeValues(x.LightType, false, x.Color, x.Size));
                    elConfigurationDetails.ShapeDetails.Remove(x);
                }
            });

            // Nothing is written when the device has no stored configuration.
            if (elConfigurationDetails != null)
            {
                UpdateELConfigurationData(elConfigurationDetails);
                SaveXmlSerializedData();
            }
        }
        /// <summary>
        /// Stops any running overlay first, then builds the window on a new STA thread, as WPF
        /// windows require, marked as background so it does not keep the process alive.
        /// </summary>
        private void StartELOverlay(string serialNumber, Screen screen, LightType lightType, Color color, int size)
        {
            StopELOverlay();

            _cts = new CancellationTokenSource();

            _eLThread = new Thread(() =>
            {
                // The window is created on this thread, so its dispatcher belongs to this thread;
                // the Change methods reach it through Dispatcher.FromThread.
                var overLayLighting = new OverLayLighting(screen, _displayControls);

                // Wire cancellation to close the window/dispatcher
                _cts.Token.Register(() => overLayLighting.Dispatcher.BeginInvoke((Action)(() => overLayLighting.Close())));

                overLayLighting.Closed += (_, __) =>
                {
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                };

                OverlayLightSettingAction?.Invoke(lightType, color, size);

                _enhanceLightModel = new EnhanceLightModel()
                {
                    SerialNumber = serialNumber,
                    LightType = lightType,
                    OverLayLighting = overLayLighting
                };

                // The model is added from the overlay thread before the dialog starts.
                EnhanceLightModels?.Add(_enhanceLightModel);

                // ShowDialog blocks this thread and runs the window's message loop until the
                // window is closed.
                overLayLighting.ShowDialog();
            });

            _eLThread.SetApartmentState(ApartmentState.STA);
            _eLThread.IsBackground = true;
            _eLThread.Start();
        }

        /// <summary>
        /// Waits up to five seconds for the overlay thread to end. The field is cleared only when
        /// the thread ends in time; a thread that had already finished stays referenced.
        /// </summary>
        private void StopELOverlay()
        {
            _cts?.Cancel();          
            if (_eLThread?.IsAlive == true && _eLThread.Join(TimeSpan.FromSeconds(5)))
            {
                _eLThread = null;     
            }
        }

        /// <summary>
        /// Switches the running overlay to another shape using the color and size stored for that
        /// shape, then records that shape as enabled. It expects a stored configuration for the
        /// serial, which EnableEnhanceLight creates. Nothing happens when no overlay is registered
        /// or the shape has no stored values.
        /// </summary>
        public void ChangeELShape(string serialNumber, LightType lightType)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : ChangeELShape");
            var elDeviceModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));
            if (elDeviceModel != null)
            {
                elDeviceModel.LightType = lightType;

                var enhanceLightModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));

                var eLConfigurationDetails = ELConfigurationDetails?.FirstOrDefault(x => x.SerialNumber.Equals(serialNumber));

                var shapeValues = eLConfigurationDetails.ShapeDetails.Find(x => x.LightType.Equals(lightType));
                // Invoke runs the update synchronously on the overlay thread, which owns the
                // window.
                _dispatcher = Dispatcher.FromThread(_eLThread);
                if (shapeValues != null)
                {
                    _dispatcher.Invoke(() =>
                    {
                        enhanceLightModel?.OverLayLighting?.ChangeEnhanceLightSettings(lightType, shapeValues.Color, shapeValues.Size);
                    });

                    // Save the current enhance light info in both the instance and the configuration data
                    if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                    {
                        Screen screen = GetMonitor(monitorInfo.DeviceName);
                        // Records the shape with its own stored color and size, so changes made to
                        // the previous shape are not carried over.
                        SaveELConfiguration(serialNumber, screen, enhanceLightModel.LightType, shapeValues.Color, shapeValues.Size);
                    }
                }
            }
        }

        /// <summary>
        /// Recolors the current shape and records the new color with that shape's stored size. When
        /// no overlay is registered for the serial, the lookup compares against a null light type,
        /// finds nothing, and nothing is saved.
        /// </summary>
        public void ChangeELColor(string serialNumber, Color color)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : ChangeELColor");
            var enhanceLightModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));
            _dispatcher = Dispatcher.FromThread(_eLThread);
            if (enhanceLightModel != null)
            {
                _dispatcher?.Invoke(() =>
                {
                    enhanceLightModel.OverLayLighting?.UpdateShapeColor(enhanceLightModel.LightType, color);
                });
            }
            // Save the current enhance light info in both the instance and the configuration data
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                Screen screen = GetMonitor(monitorInfo.DeviceName);
                var shaveValues = ELConfigurationDetails?.FirstOrDefault(x => x.SerialNumber.Equals(serialNumber))?.ShapeDetails?.Find(x => x.LightType.Equals(enhanceLightModel?.LightType));

                if (shaveValues != null)
                {
                    SaveELConfiguration(serialNumber, screen, enhanceLightModel.LightType, color, shaveValues.Size); ;
                }
            }
        }

        /// <summary>
        /// The first test uses the maximum last computed for any monitor and shape. The full range
        /// check for this monitor's shape runs afterwards on a thread-pool task, so the method
        /// returns before the overlay is resized and exceptions in the task do not reach the
        /// caller.
        /// </summary>
        public void ChangeELSize(string serialNumber, int size)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : ChangeELSize");
            // Check if user entered size is not greater than monitor height / width 
            if (size <= MaximumSizeValue)
            {
                Task.Run((() =>
                {

                    var enhanceLightModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));
                    // Example: a Ring on a working area whose larger side is 1920 accepts sizes 50
                    // through 720.
                    if (enhanceLightModel != null && CheckLightSizeValue(GetMinimumLightSizeValue(serialNumber, enhanceLightModel.LightType), size, GetMaximumLightSizeValue(serialNumber, enhanceLightModel.LightType)))
                    {
                        _dispatcher = Dispatcher.FromThread(_eLThread);
                        _dispatcher?.Invoke(() =>
                        {
                            enhanceLightModel?.OverLayLighting?.UpdateShapeSize(enhanceLightModel.LightType, size);
                        });
                        // Save the current enhance light info in both the instance and the configuration data
                        if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                        {
                            Screen screen = GetMonitor(monitorInfo.DeviceName);
                            // Keeps the stored color and changes only the size.
                            var shaveValues = GetELConfigurationofDevice(serialNumber).ShapeDetails.Find(x => x.LightType.Equals(enhanceLightModel?.LightType));
                            SaveELConfiguration(serialNumber, screen, enhanceLightModel.LightType, shaveValues.Color, size);
                        }
                    }
                }));
            }
            else
            {
                _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : ChangeELSize : {size} exceeds the maximum value {MaximumSizeValue}");
            }
        }

        /// <summary>
        /// Replaces the alpha of the enabled shape's stored color and records the result. Values 0
        /// to 255 give two hex digits. The stored color's ToString must give the "#AARRGGBB" form
        /// so that the first two digits after '#' are the alpha.
        /// </summary>
        public void ChangeELTransparency(string serialNumber, int transparency)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : ChangeELSize");
            var enhanceLightModel = EnhanceLightModels.Find(x => x.SerialNumber.Equals(serialNumber));
            var shapeDetails = GetELConfigurationofDevice(serialNumber)?.ShapeDetails?.Find(x => x.IsEnabled);
            if (shapeDetails != null && enhanceLightModel != null)
            {
                string hex = transparency.ToString("X2");

                string originalHex = shapeDetails.Color.ToString();

                // Example: transparency 128 gives "80", and a stored "#FF00FF00" becomes
                // "#8000FF00".
                string modifiedHex = originalHex.Remove(1, 2).Insert(1, hex);

                // parsing into Media.Color class
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(modifiedHex);

                _dispatcher = Dispatcher.FromThread(_eLThread);
                _dispatcher.Invoke(() =>
                {
                    enhanceLightModel?.OverLayLighting?.UpdateShapeColor(enhanceLightModel.LightType, color);
                });

                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                {
                    Screen screen = GetMonitor(monitorInfo.DeviceName);
                    SaveELConfiguration(serialNumber, screen, enhanceLightModel.LightType, color, shapeDetails.Size);
                }
            }
        }

        /// <summary>
        /// Bars are capped at 50, while Border and Ring scale with the larger working-area
        /// dimension. Example: a 1920×1040 area gives 1920, so the Border maximum is 1920*3/11 =
        /// 523 with integer division and the Ring maximum is 720. For an unknown monitor the
        /// previous value, initially 0, is returned; the result is also kept in MaximumSizeValue.
        /// </summary>
        public int GetMaximumLightSizeValue(string serialNumber, LightType lightType)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : GetMaximumLightSizeValue");
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                Screen screen = GetMonitor(monitorInfo?.DeviceName);
                int maxDimensionValue = screen.WorkingArea.Width > screen.WorkingArea.Height ? screen.WorkingArea.Width : screen.WorkingArea.Height;
                switch (lightType)
                {
                    case LightType.LeftRight:
                    case LightType.TopBottom:
                        MaximumSizeValue = 50;
                        break;
                    case LightType.Border:
                        MaximumSizeValue = maxDimensionValue * 3 / 11;
                        break;
                    case LightType.Ring:
                        MaximumSizeValue = maxDimensionValue * 3 / 8;
                        break;
                }
            }

            return MaximumSizeValue;
        }

        /// <summary>
        /// Gives 1 for bars, 10 for Border and 50 for Ring. The monitor lookup only gates the
        /// update, so an unknown monitor returns the previous value.
        /// </summary>
        public int GetMinimumLightSizeValue(string serialNumber, LightType lightType)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : GetMinimumLightSizeValue");
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                switch (lightType)
                {
                    case LightType.LeftRight:
                    case LightType.TopBottom:
                        MinimumLightSizeValue = 1;
                        break;
                    case LightType.Border:
                        MinimumLightSizeValue = 10;
                        break;
                    case LightType.Ring:
                        MinimumLightSizeValue = 50;
                        break;
                }
            }

            return MinimumLightSizeValue;
        }

        /// <summary>
        /// Checks if user entered size is within the minimum and maximum size.
        /// </summary>
        /// <param name="minimumSize"></param>
        /// <param name="size"></param>
        /// <param name="maximumSize"></param>
        /// <returns></returns>
        private bool CheckLightSizeValue(int minimumSize, int size, int maximumSize)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : CheckSetMaximumLightSize");
            bool status = false;
            // Both bounds are inclusive.
            if (size <= maximumSize && size >= minimumSize)
            {
                status = true;
            }
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : CheckSetMaximumLightSize : status = {status}");
            return status;
        }

        /// <summary>
        /// Find the installed monitor source.
        /// </summary>
        /// <param name="screenName"></param>
        private static Screen GetMonitor(string screenName)
        {
            Screen[] screens = System.Windows.Forms.Screen.AllScreens;

            foreach (Screen screen in screens)
            {
                if (screenName.Contains(screen.DeviceName))
                {
                    return screen;
                }
            }
            return null;
        }

        /// <summary>
        /// Store the Enhance Light Details in the configuration data
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="screen"></param>
        /// <param name="lightType"></param>
        /// <param name="color"></param>
        /// <param name="size"></param>
        private void SaveELConfiguration(string serialNumber, Screen screen, LightType lightType, Color color, int size)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : SaveELConfiguration");
            int defaultSize = 0;
            Color newColor = new Color();
            LightType newLightType = LightType.LeftRight;
            // Used only for the Ring default below.
            int maxValue = screen.WorkingArea.Height > screen.WorkingArea.Width ? screen.WorkingArea.Height : screen.WorkingArea.Width;
            //Check monitor already has a EL Config data
            var ELConfigurationDetail = new ELConfigurationDetails();
            ELConfigurationDetail = GetELConfigurationofDevice(serialNumber);

            if ( ELConfigurationDetail == null)
            {
                _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : SaveELConfiguration : New device, no stored EL configuration");
                // If no Enhance Light Config Details present, save the applied ELConfigDetails
                ELConfigurationDetail = new ELConfigurationDetails()
                {
                    SerialNumber = serialNumber,
                    ShapeDetails = new List<ShapeValues>()
                };
                //Create EL Config structure with the other shapes disabled

                ELConfigurationDetail.ShapeDetails.Add(new ShapeValues(lightType, true, color, size));
                // Defaults are opaque white, with size 25 for bars and Border and three eighths of
                // the larger working-area dimension for Ring; for example, 1920 gives 720.
                foreach (LightType light in Enum.GetValues(typeof(LightType)))
                {
                    if (light != lightType)
                    {
                        switch (light)
                        {
                            case LightType.LeftRight:
                            case LightType.TopBottom:
                            case LightType.Border:

                                defaultSize = 25;
                                newColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFFFF");
                                newLightType = light;
                                break;
                            case LightType.Ring:
                                defaultSize = maxValue * 3 / 8;
                                newColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFFFF");
                                newLightType = light;
                                break;
                        }

                        ELConfigurationDetail.ShapeDetails.Add(new ShapeValues(newLightType, false, newColor, defaultSize));
                    }
                }
            }
            else
            {
                _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : SaveELConfiguration : Changing the existing EL configuration");
                // If Enhance Light Config Details present,Update the applied ELConfigDetails
                var shapes = ELConfigurationDetail.ShapeDetails.Find(x => x.IsEnabled);
                if (shapes != null)
                {
                    _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : SaveELConfiguration : Replacing the previous EL configuration");
                    // The disabled copy is appended before the enabled entry is removed, so
                    // entries touched here move to the end of the list.
                    ELConfigurationDetail.ShapeDetails?.Add(new ShapeValues(shapes.LightType, false, shapes.Color, shapes.Size));
                    ELConfigurationDetail.ShapeDetails?.Remove(ELConfigurationDetail.ShapeDetails.Where(x => x.IsEnabled == true).FirstOrDefault());
                }

                // If the applied type is the one just disabled, this removes that new copy;
                // otherwise it removes the stored entry for the type.
                ELConfigurationDetail.ShapeDetails.Remove(ELConfigurationDetail.ShapeDetails.Where(x => x.LightType == lightType).FirstOrDefault());
                ELConfigurationDetail.ShapeDetails.Add(new ShapeValues(lightType, true, color, size));

            }

            if (ELConfigurationDetail != null)
            {
                UpdateELConfigurationData(ELConfigurationDetail);
            }
        }

        /// <summary>
        /// Removes every entry with the same serial, iterating over a copy so removal is allowed,
        /// then appends the given entry. A null list is replaced by a new list holding it.
        /// </summary>
        private void UpdateELConfigurationData(ELConfigurationDetails eLConfigurationDetails)
        {
            if (ELConfigurationDetails != null)
            {
                ELConfigurationDetails.ToList().ForEach(y =>
                {
                    if (eLConfigurationDetails.SerialNumber.Equals(y.SerialNumber))
                    {
                        ELConfigurationDetails.Remove(y);
                    }
                });
                ELConfigurationDetails.Add(eLConfigurationDetails);
            }
            else
            {
                ELConfigurationDetails = new List<ELConfigurationDetails>() { eLConfigurationDetails };
            }
        }

        /// <summary>
        /// Returns the first entry with the serial, or null when there is none or the list is null.
        /// </summary>
        private ELConfigurationDetails GetELConfigurationofDevice(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : GetELConfigurationofDevice");
            return ELConfigurationDetails?.FirstOrDefault(x => x.SerialNumber.Equals(serialNumber));
        }

        /// <summary>
        /// Save the ELConfigurationDetails data in ELConfigurationDetails.xml
        /// </summary>
        public void SaveXmlSerializedData()
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : SaveXmlSerializedData");
            if (ELConfigurationDetails?.Count > 0)
            {
                Type[] types = { typeof(ShapeValues) };

                XmlSerializer serializer = new XmlSerializer(typeof(List<ELConfigurationDetails>), types);

                if (MonitorHelper.Instance.ValidateFilePath(_pathforXml))
                {
                    EnsureDirectoryExistsForFilePath(_pathforXml);
                    using (FileStream stream = new FileStream(_pathforXml, FileMode.Create))
                    {
                        serializer.Serialize(stream, ELConfigurationDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Errors are logged and not rethrown; if the folder could not be created, opening the file
        /// afterwards fails.
        /// </summary>
        private void EnsureDirectoryExistsForFilePath(string filePath)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside EnhanceLightHandler : EnsureDirectoryExistsForFilePath");
            if (string.IsNullOrWhiteSpace(filePath)) return;

            try
            {
                var dir = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrWhiteSpace(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Calls Enable Enhance Light when the app is initialized
        /// </summary>
        /// <returns>status </returns>
        public bool ShowELOnAppInitialization(List<MonitorInfo> monitorInfos)
        {
            bool bSuccess = false;
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : ShowELOnAppInitialization");
            var savedELDetails = GetSavedELSettings();
            if (string.IsNullOrEmpty(_enhanceLightModel?.SerialNumber))
            {
                monitorInfos?.ForEach((x) =>
                {
                    savedELDetails?.ForEach((y) =>
                    {
                        if (x.SerialNumber == y.SerialNumber)
                        {
                            var shapes = y.ShapeDetails.FirstOrDefault(z => z.IsEnabled == true);
                            if (shapes != null)
                            {
                                EnableEnhanceLight(y.SerialNumber, shapes.LightType, shapes.Color, shapes.Size);
                                bSuccess = true;
                            }
                        }
                    });
                });
            }
            else
            {
                ELConfigurationDetails data = savedELDetails?.Find(x => x.SerialNumber.Equals(_enhanceLightModel?.SerialNumber));
                ShapeValues shapes = data != null ? data.ShapeDetails?.Find(x => x.LightType.Equals(_enhanceLightModel?.LightType)) : null;

                if (data != null && shapes != null)
                {
                    EnableEnhanceLight(data.SerialNumber, shapes.LightType, shapes.Color, shapes.Size);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Get the current EL details for each monitor and populate in UI.
        /// </summary>
        public ShapeValues GetCurrentELDetails(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : GetCurrentELDetails");
            ShapeValues shape = new ShapeValues();
            GetSavedELSettings()?.ForEach(y =>
            {
                if (serialNumber.Equals(y.SerialNumber))
                {
                    shape = y.ShapeDetails.Find(z => z.IsEnabled);
                }
            });
            return shape;
        }

        /// <summary>
        /// Read Enhance Light Details From XML file
        /// </summary>
        internal List<ELConfigurationDetails> GetSavedELSettings()
        {
            _logger.WriteLog(EventLevel.Informational, $"Inside EnhanceLightHandler : GetSavedELSettings");
            Type[] types = { typeof(ShapeValues) };

            XmlSerializer serializer2 = new XmlSerializer(typeof(List<ELConfigurationDetails>), types);

            List<ELConfigurationDetails> listObj = null;
            if (MonitorHelper.Instance.ValidateFilePath(_pathforXml) && File.Exists(_pathforXml))
            {
                using (FileStream stream = new FileStream(_pathforXml, FileMode.Open))
                {
                    listObj = (List<ELConfigurationDetails>)serializer2.Deserialize(stream);
                }
            }

            return listObj;
        }
    }
}
