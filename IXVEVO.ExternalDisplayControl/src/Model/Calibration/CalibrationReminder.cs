/*
 * Connects callers to calibration reminder scheduling: enable and delete requests go to a
 * CalibrationReminderHandler, whose reminder event is raised again here with the serial number.
 * Reminder messages from EventWindowHandler are passed back to that handler with the monitor's
 * display usage time.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationReminder;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    public class CalibrationReminder
    {
        private ILogger _logger;

        public delegate void CalibrationReminderEventHandler(string serialNumber);
        public event CalibrationReminderEventHandler CalibrationReminderEvent;

        public CalibrationReminderHandler CalibrationReminderHandler { get; set; }

        public CalibrationReminder()
        {
            _logger = CreatorFactory.loggerInstance;
            CalibrationReminderHandler = new CalibrationReminderHandler(_logger);
            CalibrationReminderHandler.CalibrationReminderEvent += CalibrationReminderHandler_CalibrationReminderEvent;
            EventWindowHandler.Instance.CalibrationReminderEvent += Instance_CalibrationReminderEvent;
        }

        /// <summary>
        /// dayOfWeek defaults to Sunday and is passed through unchanged.
        /// </summary>
        public bool EnableCalibrationReminder(string serialNumber, ReminderType reminderType, int occurrenceValue, NotificationType notificationType, DayOfWeek dayOfWeek = DayOfWeek.Sunday)
        {
            return CalibrationReminderHandler.EnableCalibrationReminder(serialNumber, reminderType, occurrenceValue, notificationType, dayOfWeek);
        }

        public void DeleteCalibrationReminderSchedule(string serialNumber)
        {
            CalibrationReminderHandler.DeleteCalibrationReminderSchedule(serialNumber);
        }

        private void CalibrationReminderHandler_CalibrationReminderEvent(string serialNumber)
        {
            CalibrationReminderEvent?.Invoke(serialNumber);
        }

        private void Instance_CalibrationReminderEvent(string message)
        {
            // The message is split on '|', and its first field names the monitor to query; the
            // whole message, not the split parts, goes to the handler. The VCP read's return value
            // is ignored, so the handler gets whatever displayUsageTimeMin holds after the call.
            var monitorParam = message.Split('|');
            MonitorHelper.Instance.GetContinuousVCPFeatureValue(monitorParam[0], VCPMasterFunction.DisplayUsageTime, out int displayUsageTimeMin);
            CalibrationReminderHandler.ProcessCalibrationReminderMessage(message, displayUsageTimeMin);
        }
               
    }
}
