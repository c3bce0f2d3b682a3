/*
 * Reads a monitor's power-off or sleep schedule into a caller-supplied ArrayList by combining the
 * Windows Task Scheduler entry for that monitor with timer values read from the monitor over VCP.
 * GetScheduledDetails finds the monitor, runs the base class's FillMonitorVcpDetails, and looks up
 * the scheduled task, whose action decides power off versus sleep. When the monitor lists the
 * matching timer feature, GetVCPSchedulerDetails reads the timer state, GetSchedulerDateTime the
 * hour and minute, and FillCustomRepeatDaysFromMonitor the per-day values; otherwise
 * FillTaskBasedDetails takes values from the task. Results are appended in a fixed order, so
 * callers read them by position.
 */
using System;
using System.Collections;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using Microsoft.Win32.TaskScheduler;

namespace IXVEVO.ExternalDisplayControl.Model.Scheduler
{
    /// <summary>
    /// PowerSchedulerHandlerV2 will handle all api operations regarding Power scheduler
    /// </summary>
    public class PowerSchedulerHandlerV2 : PowerSchedulerHandler, IPowerSchedulerHandlerV2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">ILogger instance from External panel library</param>
        /// <param name="displayEnumerator">Display enumerator instance</param>
        public PowerSchedulerHandlerV2(ILogger logger, DisplayEnumerator displayEnumerator)
            : base(logger, displayEnumerator)
        {
        }

        /// <summary>
        /// Gets scheduled details from monitor
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="data">ArrayList data to holds scheduler details</param>
        /// <returns>VCP error code representing the result of the scheduler detail retrieval process.</returns>
        public VCPErrorCode GetScheduledDetails(string serialNumber, ref ArrayList data)
        {
            this.Logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandlerV2: Inside GetScheduledDetails");
            // Stays Failure when no matching task exists, so a monitor with no scheduled task
            // reports Failure rather than Success with an empty list.
            VCPErrorCode vcpErrorCodeRes = VCPErrorCode.Failure;
            string taskName = string.Empty;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // Any non-success code from this step is returned unchanged, before data is
                // touched.
                VCPErrorCode vcpErrorCode = FillMonitorVcpDetails(monitorInfo);
                if (vcpErrorCode is not VCPErrorCode.Success)
                {
                    return vcpErrorCode;
                }

                taskName = $"DisplayControlTask_{monitorInfo.SerialNumber}";
                _ = CultureInfo.CurrentCulture;
                using (var taskService = new TaskService())
                {
                    // The pattern is the task name inside a capture group with no anchors, so any
                    // root-folder task whose name contains this text matches.
                    var regex = new Regex("(" + taskName + ")");
                    TaskCollection runningTasks = taskService.RootFolder.GetTasks(regex);
                    if (runningTasks?.Count > 0)
                    {
                        this.Logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandlerV2: Inside GetScheduledDetails : Scheduler tasks exists");
                        // Only the first match is used; any further matching tasks are ignored.
                        Microsoft.Win32.TaskScheduler.Task runningTask = runningTasks[0];
                        Tuple<string, VCPSubFunction, string> taskActionValues = GetValuesFromTaskAction(runningTask.Definition.Actions);
                        // Any action value other than PowerButtonOff, including an unrecognized
                        // one, is treated as sleep.
                        bool isPowerOffScheduled = taskActionValues.Item2 == VCPSubFunction.PowerButtonOff ? true : false;
                        var actionMode = isPowerOffScheduled ? SchedulerAction.PowerOff : SchedulerAction.Sleep;
                        // The action is appended first, before the branch below, so it heads the
                        // list on both the VCP and the task-based path.
                        data.Add(actionMode);
                        // The parse result is ignored; if the text does not name a
                        // SchedulerOccurrence member, the variable keeps the enum's default value.
                        Enum.TryParse(taskActionValues.Item1, out SchedulerOccurrence schedulerOccurrence);
                        // Because && binds tighter than ||, this reads as (power off and the
                        // monitor lists PowerOffTimer) or (sleep and it lists SleepTimer). A null
                        // VCPMasterFeatures makes both sides false and sends control to the
                        // task-based branch.
                        if (isPowerOffScheduled && monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.PowerOffTimer) is not null
                            || !isPowerOffScheduled && monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.SleepTimer) is not null)
                        {
                            // On this path the list becomes: action from the task, occurrence, day
                            // values when occurrence is Custom, action read from the monitor, then
                            // the time string.
                            data.Add(schedulerOccurrence);
                            vcpErrorCodeRes = GetVCPSchedulerDetails(monitorInfo.SerialNumber, schedulerOccurrence, ref data);
                        }
                        else if (FillTaskBasedDetails(runningTask, schedulerOccurrence, ref data))
                        {
                            // FillTaskBasedDetails reports only true or false, so a failed fill
                            // leaves the result at Failure.
                            vcpErrorCodeRes = VCPErrorCode.Success;
                        }
                    }
                }
            }
            else
            {
                // A failed lookup skips all task access and leaves data untouched.
                vcpErrorCodeRes = VCPErrorCode.DisplayNotFound;
            }

            return vcpErrorCodeRes;
        }

        /// <summary>
        /// Gets scheduled details from monitor
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="occurrence">Occurance of the scheduled time</param>
        /// <param name="data">ArrayList data to hold scheduler details</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetVCPSchedulerDetails(string serialNumber, SchedulerOccurrence occurrence, ref ArrayList data)
        {
            this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetVCPSchedulerDetails");
            // Stays Failure when neither timer reads back as on, or when the time read fails.
            var isValueFilled = VCPErrorCode.Failure;
            var jsonDataToWrite = string.Empty;
            // PowerOff is the fallback action and is appended even when no timer is on or the time
            // read fails.
            SchedulerAction actionMode = SchedulerAction.PowerOff;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // The power-off timer is checked first; the sleep timer is read only when this
                // read fails or the value is not SetPowerOffTimerOn, so an enabled power-off timer
                // wins when both are on.
                if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimer, out VCPSubFunction powerOffValue) == VCPErrorCode.Success
                    && powerOffValue == VCPSubFunction.SetPowerOffTimerOn)
                {
                    this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetVCPSchedulerDetails : Getting power off timer values");
                    isValueFilled = GetSchedulerDateTime(monitorInfo, VCPMasterFunction.PowerOffTimer, out jsonDataToWrite);
                    if (isValueFilled is VCPErrorCode.Success)
                    {
                        actionMode = SchedulerAction.PowerOff;
                    }
                }
                else if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.SleepTimer, out VCPSubFunction sleepOffValue) == VCPErrorCode.Success
                    && sleepOffValue == VCPSubFunction.SetSleepTimerOn)
                {
                    this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetVCPSchedulerDetails : Getting sleep off timer values");
                    isValueFilled = GetSchedulerDateTime(monitorInfo, VCPMasterFunction.SleepTimer, out jsonDataToWrite);
                    if (isValueFilled is VCPErrorCode.Success)
                    {
                        actionMode = SchedulerAction.Sleep;
                    }
                }

                // Day values are read only after a successful time read and only for Custom
                // occurrence; they are appended before the action and time, so they sit between
                // the caller's occurrence entry and these two entries.
                if (isValueFilled is VCPErrorCode.Success && occurrence == SchedulerOccurrence.Custom)
                {
                    FillCustomRepeatDaysFromMonitor(monitorInfo, ref data);
                }

                // Both entries are appended whenever the monitor is found, even when isValueFilled
                // holds a failure code, in which case the time string is empty.
                data.Add(actionMode);
                data.Add(jsonDataToWrite);
            }
            else
            {
                // No entries are appended when the monitor is not found.
                isValueFilled = VCPErrorCode.DisplayNotFound;
            }

            return isValueFilled;
        }

        /// <summary>
        /// Gets scheduled time for the power off or sleep action from monitor
        /// </summary>
        /// <param name="monitorInfo">monitor instance</param>
        /// <param name="vcpMasterFunction">Specifies Power off or sleep</param>
        /// <param name="timeValue">out parameter to receive scheduled time</param>
        /// <returns>VCP error code</returns>
        private VCPErrorCode GetSchedulerDateTime(MonitorInfo monitorInfo, VCPMasterFunction vcpMasterFunction, out string timeValue)
        {
            this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetSchedulerDateTime");
            // If vcpMasterFunction is neither PowerOffTimer nor SleepTimer, no read happens and
            // Failure is returned with an empty timeValue.
            var isFailed = VCPErrorCode.Failure;
            // Assigned before any read so the out parameter is empty on every early return.
            timeValue = string.Empty;
            if (vcpMasterFunction is VCPMasterFunction.PowerOffTimer)
            {
                this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetSchedulerDateTime : Power off timer");
                // The hour is read before the minute; a failed hour read returns its code at once
                // without reading the minute.
                isFailed = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeHHValue, out int hourValue);
                if (isFailed is not VCPErrorCode.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"PowerSchedulerHandlerV2 : GetSchedulerDateTime : Failed to get hour value for power off timer with error code {isFailed}");
                    return isFailed;
                }

                isFailed = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeMMValue, out int minuteValue);
                if (isFailed is not VCPErrorCode.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"PowerSchedulerHandlerV2 : GetSchedulerDateTime : Failed to get minute value for power off timer with error code {isFailed}");
                    return isFailed;
                }

                // Both reads must succeed before GetScheduledDate builds the string from the hour
                // and minute pair.
                timeValue = GetScheduledDate(hourValue, minuteValue);
            }
            else if (vcpMasterFunction is VCPMasterFunction.SleepTimer)
            {
                this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : GetSchedulerDateTime : Sleep timer");
                isFailed = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeHHValue, out int hourValue);
                if (isFailed is not VCPErrorCode.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"PowerSchedulerHandlerV2 : GetSchedulerDateTime : Failed to get hour value for sleep timer with error code {isFailed}");
                    return isFailed;
                }

                isFailed = MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeMMValue, out int minuteValue);
                if (isFailed is not VCPErrorCode.Success)
                {
                    Logger.WriteLog(EventLevel.Error, $"PowerSchedulerHandlerV2 : GetSchedulerDateTime : Failed to get minute value for sleep timer with error code {isFailed}");
                    return isFailed;
                }

                timeValue = GetScheduledDate(hourValue, minuteValue);
            }

            // Reaching here means either both reads in a branch succeeded, giving Success, or no
            // branch ran, giving Failure.
            return isFailed;
        }

        /// <summary>
        /// Gets custom scheduled details from monitor
        /// </summary>
        /// <param name="monitorInfo">monitor instance</param>
        /// <param name="days">Checks which days are scheduled</param>
        private void FillCustomRepeatDaysFromMonitor(MonitorInfo monitorInfo, ref ArrayList days)
        {
            this.Logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandlerV2 : FillCustomRepeatDaysFromMonitor");
            // Values are appended in a fixed order: the PersistentUSBCInputState value first, then
            // Monday through Saturday, at most seven entries. A failed read is skipped without a
            // placeholder, so later values shift one position earlier.
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.PersistentUSBCInputState, out VCPSubFunction monitorState) is VCPErrorCode.Success)
            {
                days.Add(monitorState);
            }

            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekMondayStatus, out VCPSubFunction monday) is VCPErrorCode.Success)
            {
                days.Add(monday);
            }

            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekTuesdayStatus, out VCPSubFunction tuesday) is VCPErrorCode.Success)
            {
                days.Add(tuesday);
            }

            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekWednesdayStatus, out VCPSubFunction wednesday) is VCPErrorCode.Success)
            {
                days.Add(wednesday);
            }

            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekThursdayStatus, out VCPSubFunction thursday) is VCPErrorCode.Success)
            {
                days.Add(thursday);
            }

            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekFridayStatus, out VCPSubFunction friday) is VCPErrorCode.Success)
            {
                days.Add(friday);
            }

            // Saturday is the last value read; the method returns nothing, so callers can detect
            // failed reads only from a shorter list.
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekSaturdayStatus, out VCPSubFunction saturday) is VCPErrorCode.Success)
            {
                days.Add(saturday);
            }
        }
    }
}
