/*
 * Keeps one CalibrationReminderData entry per display serial in an XML list and pairs it with a
 * scheduled task named by prefix plus serial. Enabling saves the settings first and then registers
 * the task, so a scheduling failure leaves the saved reminder enabled while the method returns
 * false. Deleting clears the flag on every entry with that serial and removes the task if it
 * exists. When the task's message comes back, the saved entry is reloaded, filtered by weekday and
 * compared with its OccurrenceValue before the event fires. The enable, delete and process methods
 * log exceptions instead of throwing; ReadSavedData does not catch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using IXVEVO.ExternalDisplayControl.Enumerations;
using Microsoft.Win32.TaskScheduler;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationReminder
{
    /// <summary>
    /// Reminds the user to recalibrate a display: keeps each display's reminder settings beside its
    /// last calibration (CalibrationData.xml), registers a Windows task that runs the scheduler
    /// executable, and raises <see cref="CalibrationReminderEvent"/> when the task's message
    /// ("serial|CalibrationReminder") arrives and the reminder is due.
    /// </summary>
    public class CalibrationReminderHandler
    {
        /// <summary>
        /// One task name per serial, so re-enabling targets the same task and deletion can find it
        /// from the serial alone.
        /// </summary>
        private const string TaskNamePrefix = "DisplayControlCalibrationReminderTask_";
        /// <summary>
        /// Sent after the serial in the task argument; ProcessCalibrationReminderMessage reads only
        /// the part before '|' and does not check this text.
        /// </summary>
        private const string ReminderMessage = "CalibrationReminder";

        /// <summary>
        /// May be null; every use goes through ?. so logging is optional.
        /// </summary>
        private readonly ILogger _logger;

        public delegate void CalibrationReminderEventHandler(string serialNumber);

        /// <summary>
        /// Invoked synchronously inside ProcessCalibrationReminderMessage with only the serial
        /// number.
        /// </summary>
        public event CalibrationReminderEventHandler CalibrationReminderEvent;

        public CalibrationReminderHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Read and save both use this path, so they always target the same file.
        /// </summary>
        private static string DataFilePath => Path.Combine(Constants.localAppPath, Constants.calibrationFile);

        /// <summary>
        /// Saves the display's reminder settings and schedules the daily (Immediate) or weekly
        /// (SpecificDay) check.
        /// </summary>
        public bool EnableCalibrationReminder(string serialNumber, ReminderType reminderType, int occurrenceValue, NotificationType notificationType, DayOfWeek dayOfWeek)
        {
            try
            {
                // A malformed file makes this throw; the catch below turns that into false.
                List<CalibrationReminderData> reminderDatas = ReadSavedData();
                // Only the first entry with the serial is updated; any later duplicates stay as
                // they were.
                CalibrationReminderData data = reminderDatas.FirstOrDefault(x => x.SerialNumber == serialNumber);
                if (data == null)
                {
                    // A new entry takes the current time as its calibration time, so a day-based
                    // reminder counts from when it was enabled.
                    data = new CalibrationReminderData { SerialNumber = serialNumber, CalibrationDateTime = DateTime.Now };
                    reminderDatas.Add(data);
                }

                data.IsReminderEnabled = true;
                data.ReminderBasedOn = reminderType;
                data.OccurrenceValue = occurrenceValue;
                data.NotificationType = notificationType;
                data.DayOfWeek = dayOfWeek;
                // Written before the task is touched, so the file reflects the new settings even
                // if registration fails.
                SaveData(reminderDatas);

                using (TaskService taskService = new TaskService())
                {
                    TaskDefinition taskDefinition = taskService.NewTask();
                    taskDefinition.RegistrationInfo.Description = "Display Control Calibration Reminder Task";
                    // All days gives a daily trigger, which is what every type other than
                    // SpecificDay gets.
                    var trigger = new WeeklyTrigger(DaysOfTheWeek.AllDays) { StartBoundary = DateTime.Now };
                    if (notificationType == NotificationType.SpecificDay)
                    {
                        // DayOfWeek numbers Sunday as 0, while the DaysOfTheWeek flags give Sunday
                        // 1, Monday 2, Tuesday 4; so Wednesday (3) becomes 1 << 3 = 8, the
                        // Wednesday flag.
                        trigger.DaysOfWeek = (DaysOfTheWeek)(1 << (int)dayOfWeek);
                    }

                    taskDefinition.Triggers.Add(trigger);
                    // If ProgramData is unset, the combined path starts from the empty string and
                    // is relative.
                    string path = Path.Combine(Environment.GetEnvironmentVariable("ProgramData") ?? string.Empty, "IXVEVO", "IXVEVO External Control", "Scheduler", "HPExternalControlScheduler.exe");
                    // For serial ABC123 the argument is "ABC123|CalibrationReminder", the form
                    // ProcessCalibrationReminderMessage splits.
                    taskDefinition.Actions.Add(new ExecAction(path, $"{serialNumber}|{ReminderMessage}", null));
                    taskDefinition.Settings.Enabled = true;
                    // Together with the next line, the task may start and keep running on battery
                    // power.
                    taskDefinition.Settings.DisallowStartIfOnBatteries = false;
                    taskDefinition.Settings.StopIfGoingOnBatteries = false;
                    taskService.RootFolder.RegisterTaskDefinition(TaskNamePrefix + serialNumber, taskDefinition);
                }

                _logger?.WriteLog(EventLevel.Informational, $"CalibrationReminderHandler: reminder enabled for {serialNumber}");
                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes the display's reminder task and turns its reminder off.
        /// </summary>
        public void DeleteCalibrationReminderSchedule(string serialNumber)
        {
            try
            {
                List<CalibrationReminderData> reminderDatas = ReadSavedData();
                // With no matching entry nothing changes, but the file is still rewritten.
                reminderDatas.Where(x => x.SerialNumber == serialNumber).ToList().ForEach(x => x.IsReminderEnabled = false);
                SaveData(reminderDatas);

                using (TaskService taskService = new TaskService())
                {
                    // Looked up by the same name used at registration, so deletion is skipped when
                    // no task exists.
                    if (taskService.GetTask(TaskNamePrefix + serialNumber) != null)
                    {
                        taskService.RootFolder.DeleteTask(TaskNamePrefix + serialNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the scheduler's "serial|CalibrationReminder" message: raises the reminder when
        /// the display's backlight hours (its usage time, in minutes, less the usage at its last
        /// calibration) or days since that calibration reach the set value.
        /// </summary>
        public void ProcessCalibrationReminderMessage(string message, int displayUsageTimeMin)
        {
            try
            {
                // The serial is the text before the first '|'; a message without '|' is used
                // whole, and a null message gives a null serial.
                string serialNumber = message?.Split('|')[0];
                CalibrationReminderData data = ReadSavedData().FirstOrDefault(x => x.SerialNumber == serialNumber);
                if (data == null || !data.IsReminderEnabled)
                {
                    return;
                }

                // Runs on any other weekday return here.
                if (data.NotificationType == NotificationType.SpecificDay && DateTime.Today.DayOfWeek != data.DayOfWeek)
                {
                    return;
                }

                // For BackLightHours, usage 12000 minutes with 6000 saved gives (12000 - 6000) /
                // 60 = 100 hours; otherwise elapsed is the fractional number of days since
                // CalibrationDateTime.
                double elapsed = data.ReminderBasedOn == ReminderType.BackLightHours
                    ? (displayUsageTimeMin - data.BackLightHours) / 60.0
                    : (DateTime.Now - data.CalibrationDateTime).TotalDays;
                _logger?.WriteLog(EventLevel.Informational, $"CalibrationReminderHandler: {serialNumber} {data.ReminderBasedOn} elapsed {elapsed} of {data.OccurrenceValue}");
                // With OccurrenceValue 100, 100 hours already fires; nothing here updates the
                // saved data, so each later run fires again while the reminder stays enabled.
                if (elapsed >= data.OccurrenceValue)
                {
                    CalibrationReminderEvent?.Invoke(serialNumber);
                }
            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the saved reminder data; an empty list when none is saved.
        /// </summary>
        public List<CalibrationReminderData> ReadSavedData()
        {
            // No file means an empty list, so the first enable starts a new file.
            if (!File.Exists(DataFilePath))
            {
                return new List<CalibrationReminderData>();
            }

            using (FileStream fileStream = new FileStream(DataFilePath, FileMode.Open, FileAccess.Read))
            {
                var serializer = new XmlSerializer(typeof(List<CalibrationReminderData>));
                // A null deserialization result is replaced with an empty list.
                return (List<CalibrationReminderData>)serializer.Deserialize(fileStream) ?? new List<CalibrationReminderData>();
            }
        }

        private static void SaveData(List<CalibrationReminderData> reminderDatas)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DataFilePath));
            // FileMode.Create truncates, so each save rewrites the whole list.
            using (FileStream fileStream = new FileStream(DataFilePath, FileMode.Create))
            {
                new XmlSerializer(typeof(List<CalibrationReminderData>)).Serialize(fileStream, reminderDatas);
            }
        }
    }
}
