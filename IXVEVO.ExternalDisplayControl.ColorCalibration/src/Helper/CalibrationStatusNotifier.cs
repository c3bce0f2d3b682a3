/*
 * Relays calibration progress and simulated-device download status to subscribers through one
 * shared instance. Handlers run synchronously on the thread that reports the update, in the order
 * they subscribed.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    public class CalibrationStatusNotifier
    {
        public delegate void CalibrationStatusEventHandler(CalibrationStatus calibrationStatus);
        public delegate void SimDeviceDownloadStatusHandler(DownloadStatus status);

        public event CalibrationStatusEventHandler CalibrationStatusChanged;
        public event SimDeviceDownloadStatusHandler SimDeviceDownloadHandlerStatusChanged;

        /// <summary>
        /// Lazy in its default mode creates the instance only once, even when several threads read
        /// Instance at the same time.
        /// </summary>
        private static System.Lazy<CalibrationStatusNotifier> instance = new System.Lazy<CalibrationStatusNotifier>(() => new CalibrationStatusNotifier());

        public static CalibrationStatusNotifier Instance { get => instance.Value; }
        
        public void UpdateStatus(CalibrationStatus calibrationStatus)
        {
            // With no subscribers the event is null, so the update is dropped.
            CalibrationStatusChanged?.Invoke(calibrationStatus);
        }

        public void UpdateSimDeviceDownloadStatus(DownloadStatus downloadStatus)
        {
            SimDeviceDownloadHandlerStatusChanged?.Invoke(downloadStatus);
        }
    }
}
