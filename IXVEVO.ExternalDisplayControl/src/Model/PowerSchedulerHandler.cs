/*
 * Manages one power-off or sleep schedule per monitor. The schedule is stored as a Windows
 * scheduled task that runs a helper executable, and it can also be written into the monitor's own
 * timer and day flags over VCP. CopySchedulerExe must run first, because it sets appPath, which
 * SaveSchedulerInTask uses to build the task's executable path. EnableScheduler validates the
 * times and registers the task. DisableScheduler deletes the task and switches the monitor timer
 * off, and GetScheduledDetails reads the schedule back into an ArrayList, from the monitor's VCP
 * values or from the task trigger. Messages from EventWindowHandler are parsed as
 * "serial|code#value~occurrence" and applied to the matching monitor as a VCP write.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using IXVEVO.ExternalDisplayControl.Utilities;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace IXVEVO.ExternalDisplayControl.Model
{
    public class PowerSchedulerHandler : IPowerSchedulerHandler
    {
        /// <summary>
        /// Used only by FillMonitorVcpDetails, to load a monitor's VCP feature list when that list
        /// is missing or empty.
        /// </summary>
        private readonly DisplayEnumerator _displayEnumerator;
        private protected ILogger Logger { get { return _logger; } }
        /// <summary>
        /// Set by CopySchedulerExe and read by SaveSchedulerInTask. Until CopySchedulerExe runs it
        /// is empty, and Path.Combine then yields just the bare executable file name as the task's
        /// program path.
        /// </summary>
        private string appPath = string.Empty;
        private ILogger _logger;
        /// <summary>
        /// Means a two-digit 12-hour hour, two-digit minutes and the culture's AM/PM designator,
        /// with no space, for example "07:30PM". It is used both to parse the caller's time and to
        /// format times read back from task triggers.
        /// </summary>
        private string _dateTimeFormat = "hh:mmtt";
        /// <summary>
        /// Shared by SaveSchedulerInTask, DisableScheduler and GetScheduledDetails. Each sets it to
        /// "DisplayControlTask_" plus the serial before use. If GetScheduledDetails cannot find the
        /// monitor, the field keeps whatever name the previous call on this instance left.
        /// </summary>
        private string _currentSchedulerName;
        /// <summary>
        /// Captured in EnableScheduler and GetScheduledDetails. FillTaskBasedDetails reads it when
        /// formatting trigger times, so it must be set before that method runs.
        /// </summary>
        private CultureInfo _currentCultureInfo;

        public PowerSchedulerHandler(ILogger logger, DisplayEnumerator displayEnumerator)
        {
            _logger = logger;
            _displayEnumerator = displayEnumerator;
            // Subscribing here means that every constructed handler receives each scheduler
            // message and runs ProcessSchedulerMessage for it.
            EventWindowHandler.Instance.PowerSchedulerMessageEvent += ProcessSchedulerMessage;
        }

        /// <summary>
        /// Copies the helper executable and the log library into a Scheduler folder under
        /// ProgramData, or under targetPath when one is given. Failures are logged and swallowed,
        /// so the caller gets no signal of success.
        /// </summary>
        public void CopySchedulerExe(string targetPath = "")
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, $"Executing CopySchedulerExe");
                string executingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // appPath is assigned before the validation below. On the early-return path it
                // therefore still holds the new folder, even though nothing was copied there.
                appPath = Path.Combine(targetPath == "" ? Environment.GetEnvironmentVariable("ProgramData") : targetPath, "IXVEVO", "IXVEVO External Control", "Scheduler");
                // The folder is created only when both the source directory and the target folder
                // pass MonitorHelper's path check. CreateDirectory does nothing if the folder
                // already exists.
                if (MonitorHelper.Instance.ValidateFilePath(executingAssemblyPath) && MonitorHelper.Instance.ValidateFilePath(appPath))
                {
                    Directory.CreateDirectory(appPath);
                }
                else
                {
                    return;
                }
                try
                {
                    if (Directory.Exists(appPath))
                    {
                        // Each file is copied only if both its source path and its destination
                        // path pass the same validation. A rejected pair is skipped silently.
                        string destinationFile = Path.Combine(appPath, "HPExternalControlScheduler.exe");
                        string sourceFile = Path.Combine(executingAssemblyPath, "HPExternalControlScheduler.exe");
                        if (MonitorHelper.Instance.ValidateFilePath(destinationFile) && MonitorHelper.Instance.ValidateFilePath(sourceFile))
                        {
                            // The overwrite flag replaces an existing copy, so running this again
                            // refreshes the helper files in place.
                            File.Copy(sourceFile, destinationFile, true);
                        }
                        // The log library goes into the same folder as the helper executable.
                        string destinationFile1 = Path.Combine(appPath, "IXVEVO.ExternalControl.Log.dll");
                        string sourceFile1 = Path.Combine(executingAssemblyPath, "IXVEVO.ExternalControl.Log.dll");
                        if (MonitorHelper.Instance.ValidateFilePath(destinationFile1) && MonitorHelper.Instance.ValidateFilePath(sourceFile1))
                        {
                            File.Copy(sourceFile1, destinationFile1, true);
                        }
                    }
                }
                catch (DirectoryNotFoundException dirNotFound)
                {
                    _logger.LogException(dirNotFound);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Returns true only when the monitor is found, the times pass the checks below and the
        /// task is registered. A time string that does not match "hh:mmtt" makes ParseExact throw,
        /// and the catch turns that into false.
        /// </summary>
        public bool EnableScheduler(string serialNumber, SchedulerAction schedulerAction, string scheduleTime, SchedulerOccurrence occurrence, DateTime? endDateTime = null, List<VCPSubFunction> days = null)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler : Inside EnableScheduler");
            bool status = false;
            try
            {
                _currentCultureInfo = CultureInfo.CurrentCulture;
                // The format holds no date, so the parsed value falls on today's date. For
                // example, "07:30PM" becomes today at 19:30, and "7:30PM" fails because hh needs
                // two digits.
                DateTime validatedStartTime = DateTime.ParseExact(scheduleTime, _dateTimeFormat, _currentCultureInfo);
                // With no end date the value stays at MaxValue. Otherwise it is moved to the last
                // tick of the end day: an end on day D at 10:00 becomes D 23:59:59.9999999, so the
                // whole end day counts.
                DateTime endDate = endDateTime ?? DateTime.MaxValue;
                if(endDate != DateTime.MaxValue)
                    endDate = endDateTime.Value.Date.AddDays(1).AddTicks(-1);

                bool isPowerOff = schedulerAction == SchedulerAction.PowerOff;
                List<VCPMasterFunction> payLoadVCPMasterFunctions = new List<VCPMasterFunction>
                {
                    VCPMasterFunction.PowerOffTimer,
                    VCPMasterFunction.PowerOffTimerCurrentTimeHHValue,
                    VCPMasterFunction.PowerOffTimerCurrentTimeMMValue,
                    VCPMasterFunction.PowerOffTimeHHValue,
                    VCPMasterFunction.PowerOffTimeMMValue,
                    VCPMasterFunction.SleepTimer,
                    VCPMasterFunction.SleepTimerCurrentTimeHHValue,
                    VCPMasterFunction.SleepTimerCurrentTimeMMValue,
                    VCPMasterFunction.SleepTimerONTimeHHValue,
                    VCPMasterFunction.PersistentUSBCInputState,
                    VCPMasterFunction.DaysOfTheWeekMondayStatus,
                    VCPMasterFunction.DaysOfTheWeekTuesdayStatus,
                    VCPMasterFunction.DaysOfTheWeekWednesdayStatus,
                    VCPMasterFunction.DaysOfTheWeekThursdayStatus,
                    VCPMasterFunction.DaysOfTheWeekFridayStatus,
                    VCPMasterFunction.DaysOfTheWeekSaturdayStatus
                };

                bool isWindowTaskBased = true; //For now we are not using Timer based solution. Hence hardcoding this value.
                // If the serial is unknown the method skips all work and returns false, without
                // registering a task.
                if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
                {
                   
                    // Makes sure the monitor's VCP feature list is loaded before any use.
                    FillMonitorVcpDetails(monitorInfo);
                    List<VCPMasterFunction> suppotedVCPMasterFunctions = new List<VCPMasterFunction>();
                    monitorInfo.VCPMasterFeatures.ForEach(x => suppotedVCPMasterFunctions.Add(x.MasterFeature));

                    // A recurring or Tomorrow schedule needs only an end that is still in the
                    // future. A Today schedule also needs its start time to lie ahead. At 18:00,
                    // "05:00PM" is rejected for Today but accepted for Tomorrow, because
                    // SaveSchedulerInTask moves that start one day ahead.
                    if ((occurrence != SchedulerOccurrence.Today && endDate > DateTime.Now) || (occurrence == SchedulerOccurrence.Today && validatedStartTime > DateTime.Now && endDate > DateTime.Now))
                    {
                        // status becomes true only after the task is registered.
                        if (SaveSchedulerInTask(monitorInfo, validatedStartTime, isPowerOff, occurrence, days, endDate, isWindowTaskBased))
                        {
                            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler : Inside EnableScheduler : Valid Time values");
                            status = true;
                            if (!(isWindowTaskBased))
                            {
                                _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler : Inside EnableScheduler : VCP based scheduling");
                                status = SetScheduler(serialNumber, isPowerOff, validatedStartTime, occurrence, days);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception in validation or registration ends here. It is logged as a
                // warning and reported as false rather than rethrown.
                status = false;
                _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler::StartScheduler - " + ex.Message);
            }
            return status;
        }

        /// <summary>
        /// Builds one task definition with a single trigger and a single action, and registers it
        /// under the monitor's task name. Returns false without registering when monitorInfo is
        /// null.
        /// </summary>
        private bool SaveSchedulerInTask(MonitorInfo monitorInfo, DateTime validatedStartTime, bool isPowerOff, SchedulerOccurrence occurrence, List<VCPSubFunction> days, DateTime endDate, bool isWindowTaskBased)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler::SaveSchedulerInTask - Start");
            bool isSchedulerSavedInTask = false;
            // Relies on appPath having been set by CopySchedulerExe.
            string exePath = Path.Combine(appPath, "HPExternalControlScheduler.exe");
            string args1;
            // The TaskService is disposed at the end of the block, after registration.
            using (TaskService taskService = new TaskService())
            {
                TaskDefinition taskDefinition = taskService.NewTask();
                taskDefinition.RegistrationInfo.Description = $"Display Control Scheduler Task";

                // A one-time Today trigger runs at the parsed time. Its end boundary is the last
                // tick of today, so it expires at midnight.
                if (occurrence == SchedulerOccurrence.Today)
                {
                    var timeTrigger = new TimeTrigger
                    {
                        StartBoundary = validatedStartTime,
                        EndBoundary = DateTime.Now.Date.AddDays(1).AddTicks(-1)
                    };
                    taskDefinition.Triggers.Add(timeTrigger);
                }
                else if (occurrence == SchedulerOccurrence.Tomorrow)
                {
                    var timeTrigger = new TimeTrigger
                    {
                        StartBoundary = validatedStartTime.AddDays(1),
                        EndBoundary = DateTime.Now.Date.AddDays(2).AddTicks(-1)
                    };
                    taskDefinition.Triggers.Add(timeTrigger);
                }
                else
                {
                    // The Sunday passed to the constructor is a placeholder that the branches
                    // below overwrite. An occurrence that matches none of the four branches keeps
                    // the Sunday-only mask.
                    var weeklyTrigger = new WeeklyTrigger(DaysOfTheWeek.Sunday);
                    weeklyTrigger.StartBoundary = validatedStartTime;
                    if (occurrence == SchedulerOccurrence.EveryDay)
                    {
                        weeklyTrigger.DaysOfWeek = DaysOfTheWeek.AllDays;
                    }
                    else if (occurrence == SchedulerOccurrence.WeekDays)
                    {
                        weeklyTrigger.DaysOfWeek = DaysOfTheWeek.Monday | DaysOfTheWeek.Tuesday | DaysOfTheWeek.Wednesday | DaysOfTheWeek.Thursday | DaysOfTheWeek.Friday;
                    }
                    else if (occurrence == SchedulerOccurrence.Weekends)
                    {
                        weeklyTrigger.DaysOfWeek = DaysOfTheWeek.Sunday | DaysOfTheWeek.Saturday;
                    }
                    else if (occurrence == SchedulerOccurrence.Custom)
                    {
                        // Custom turns the caller's day list into a flag mask. If the list holds
                        // no recognised day, that becomes AllDays.
                        weeklyTrigger.DaysOfWeek = GetDaysOfTheWeek(days);
                    }
                    // For an end on day D this gives D's last tick, which is the same value
                    // EnableScheduler already produced for a supplied end date.
                    weeklyTrigger.EndBoundary = endDate.Date.AddDays(1).AddTicks(-1);
                    taskDefinition.Triggers.Add(weeklyTrigger);
                }

                if (monitorInfo != null)
                {
                    // The task name depends only on the serial, so a monitor's new schedule is
                    // registered under the same name as its earlier one.
                    _currentSchedulerName = "DisplayControlTask_" + monitorInfo.SerialNumber;
                    // The action value sent to the monitor is PowerButtonOff for power-off and
                    // PowerModeStandby for sleep. GetValuesFromTaskAction later relies on
                    // PowerButtonOff to tell the two kinds apart.
                    int value = isPowerOff ? (int)VCPSubFunction.PowerButtonOff : (int)VCPSubFunction.PowerModeStandby;
                    // Builds the argument "serial|code#value~occurrence", where code is PowerMode
                    // as an integer. For serial S1 and EveryDay this is "S1|<PowerMode int>#<value
                    // int>~EveryDay", which GetValuesFromTaskAction and ProcessSchedulerMessage
                    // split on the same separators.
                    args1 = $"{monitorInfo.SerialNumber}{'|'}" + $"{Convert.ToInt32(VCPMasterFunction.PowerMode)}{'#'}" + $"{value}{'~'}{occurrence}";
                    taskDefinition.Actions.Add(new ExecAction(exePath, args1));

                    if (!isWindowTaskBased)
                    {
                        taskDefinition.Settings.Enabled = false;
                    }
                    else
                    {
                        taskDefinition.Settings.Enabled = true;
                    }

                    // Both battery flags are cleared, so the task can start, and keep running,
                    // while the machine is on battery power.
                    taskDefinition.Settings.DisallowStartIfOnBatteries = false;
                    taskDefinition.Settings.StopIfGoingOnBatteries = false;

                    // The two-argument overload creates the task or updates it, so an existing
                    // task of the same name in the root folder is replaced.
                    taskService.RootFolder.RegisterTaskDefinition(_currentSchedulerName, taskDefinition);
                    _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler::SaveSchedulerInTask :: Scheduler saved in Windows task for the monitor S/N : " + monitorInfo.SerialNumber);
                    isSchedulerSavedInTask = true;
                }
            }
            _logger.WriteLog(EventLevel.Informational, $"PowerSchedulerHandler::SaveSchedulerInTask - End , status = {isSchedulerSavedInTask}");
            return isSchedulerSavedInTask;
        }

        /// <summary>
        /// Reads back the argument string written by SaveSchedulerInTask. It returns (occurrence
        /// text, action value, serial), with empty strings when no action has the expected shape.
        /// </summary>
        private protected Tuple<string, VCPSubFunction, string> GetValuesFromTaskAction(ActionCollection actions)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside GetValuesFromTaskAction");

            string occurrence = string.Empty;
            VCPSubFunction schedulerType = VCPSubFunction.PowerButtonOff; // Initialize with a default value
            string serialNumber = string.Empty;

            // Extract values from the array
            if (actions != null)
            {
                foreach (var action in actions)
                {
                    // Check if the action is an ExecAction
                    if (action is ExecAction execAction)
                    {
                        // "S1|12#5~Custom" splits into "S1" and "12#5~Custom". The serial is taken
                        // from the first piece even when no '|' is present.
                        var arguments = execAction.Arguments?.Split('|');
                        if (arguments != null)
                        {
                            serialNumber = arguments[0].Trim();
                            if (arguments != null && arguments.Length > 1)
                            {
                                // The occurrence name sits after '~' and the code#value pair
                                // before it. Splitting "12#5~Custom" gives "12#5" and "Custom".
                                var secondPart = arguments[1].Split('~');
                                if (secondPart != null && secondPart.Length > 1)
                                {
                                    occurrence = secondPart[1];
                                    var subSecondPart = secondPart[0].Split('#');
                                    if (subSecondPart != null && subSecondPart.Length > 1)
                                    {
                                        // Only the value after '#' is parsed. When the parse
                                        // fails, TryParse sets the result to the enum's zero
                                        // value, replacing the PowerButtonOff default set above.
                                        Enum.TryParse<VCPSubFunction>(subSecondPart[1], out schedulerType);
                                    }
                                    // The loop stops at the first action that has a '~' part.
                                    // Earlier actions without one can still leave their serial
                                    // behind until a later action overwrites it.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return Tuple.Create(occurrence, schedulerType, serialNumber);
        }

        /// <summary>
        /// ORs the chosen weekday flags into a task-scheduler mask. Entries that are not one of the
        /// seven day-on values are ignored: [MondayOn, FridayOn] gives Monday|Friday.
        /// </summary>
        private DaysOfTheWeek GetDaysOfTheWeek(List<VCPSubFunction> days)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside GetDaysOfTheWeek");
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside GetDaysOfTheWeek : Selected days are");
            days?.ForEach(x => _logger.WriteLog(EventLevel.Informational, $"{x}"));
            // A nullable mask is used so the first day starts the mask and later days OR into it.
            // Null therefore means that no day was recognised.
            DaysOfTheWeek? daysOftheWeek = null;
            days.ForEach(day =>
            {
                switch (day)
                {
                    case VCPSubFunction.MondayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Monday : daysOftheWeek | DaysOfTheWeek.Monday; break;
                    case VCPSubFunction.TuesdayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Tuesday : daysOftheWeek | DaysOfTheWeek.Tuesday; break;
                    case VCPSubFunction.WednesdayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Wednesday : daysOftheWeek | DaysOfTheWeek.Wednesday; break;
                    case VCPSubFunction.ThursdayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Thursday : daysOftheWeek | DaysOfTheWeek.Thursday; break;
                    case VCPSubFunction.FridayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Friday : daysOftheWeek | DaysOfTheWeek.Friday; break;
                    case VCPSubFunction.SaturdayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Saturday : daysOftheWeek | DaysOfTheWeek.Saturday; break;
                    case VCPSubFunction.SundayOn: daysOftheWeek = daysOftheWeek == null ? DaysOfTheWeek.Sunday : daysOftheWeek | DaysOfTheWeek.Sunday; break;
                    default: break;
                }
            });
            // An empty or unrecognised list falls back to every day rather than to an empty mask.
            return daysOftheWeek ?? DaysOfTheWeek.AllDays;
        }
        /// <summary>
        /// Writes a schedule into the monitor's own timer. isPowerOff chooses the power-off timer,
        /// and otherwise the sleep timer, so exactly one branch below runs.
        /// </summary>
        internal bool SetScheduler(string serialNumber, bool isPowerOff, DateTime dateTimeValue, SchedulerOccurrence occurrence, List<VCPSubFunction> days = null)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetScheduler");
            bool status = false;
            VCPSubFunction vcpSubFunction = isPowerOff ? VCPSubFunction.SetPowerOffTimerOn : VCPSubFunction.SetSleepTimerOn;
            MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo);
            if (vcpSubFunction == VCPSubFunction.SetPowerOffTimerOn)
            {
                _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetScheduler : Scheduling Power off timer");
                status = SetPowerOffScheduler(monitorInfo, vcpSubFunction, dateTimeValue);
            }
            else if (vcpSubFunction == VCPSubFunction.SetSleepTimerOn)
            {
                _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetScheduler : Scheduling Sleep timer");
                status = SetSleepScheduler(monitorInfo, vcpSubFunction, dateTimeValue);
            }
            // The day flags are written only after the timer itself was set successfully. Their
            // results do not change the returned status.
            if (status)
            {
                SetOcurrence(monitorInfo, occurrence, days);
            }
            _logger.WriteLog(EventLevel.Informational, $"PowerSchedulerHandler: Inside SetScheduler : Status = {status}");

            return status;
        }

        /// <summary>
        /// With SetPowerOffTimerOff it only switches the timer off. Otherwise it enables the
        /// power-off timer, turns the sleep timer off, and writes the current hour and minute and
        /// then the target hour and minute.
        /// </summary>
        internal static bool SetPowerOffScheduler(MonitorInfo monitorInfo, VCPSubFunction vcpSubFunction, DateTime dateTimeValue)
        {
            if (vcpSubFunction == VCPSubFunction.SetPowerOffTimerOff)
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimer, monitorInfo.SerialNumber, vcpSubFunction);
            }
            else
            {
                // The chained && stops at the first failed write and returns false. Writes that
                // already succeeded stay applied on the monitor.
                if (
                MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimer, monitorInfo.SerialNumber, vcpSubFunction) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.SleepTimer, monitorInfo.SerialNumber, (int)VCPSubFunction.SetSleepTimerOff) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimerCurrentTimeHHValue, monitorInfo.SerialNumber, DateTime.Now.Hour) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimerCurrentTimeMMValue, monitorInfo.SerialNumber, DateTime.Now.Minute) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimeHHValue, monitorInfo.SerialNumber, dateTimeValue.Hour) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimeMMValue, monitorInfo.SerialNumber, dateTimeValue.Minute)
                )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The sleep-timer counterpart of SetPowerOffScheduler. It enables the sleep timer, writes
        /// to the power-off timer, and then writes the current and target hour and minute. A
        /// failure partway leaves the earlier writes applied.
        /// </summary>
        private static bool SetSleepScheduler(MonitorInfo monitorInfo, VCPSubFunction vcpSubFunction, DateTime dateTimeValue)
        {
            if (vcpSubFunction == VCPSubFunction.SetSleepTimerOff)
            {
                return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.SleepTimer, monitorInfo.SerialNumber, vcpSubFunction);
            }
            else
            {
                if (
                MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.SleepTimer, monitorInfo.SerialNumber, vcpSubFunction) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimer, monitorInfo.SerialNumber, (int)VCPSubFunction.SetPowerOffTimerOff) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.SleepTimerCurrentTimeHHValue, monitorInfo.SerialNumber, DateTime.Now.Hour) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.SleepTimerCurrentTimeMMValue, monitorInfo.SerialNumber, DateTime.Now.Minute) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.SleepTimeHHValue, monitorInfo.SerialNumber, dateTimeValue.Hour) &&
                MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.SleepTimeMMValue, monitorInfo.SerialNumber, dateTimeValue.Minute)
                )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the monitor's seven day flags to off, then turns on the days that match the
        /// occurrence. In this file the Sunday flag is the PersistentUSBCInputState feature,
        /// written with the PersistenUSBCInputState values.
        /// </summary>
        private void SetOcurrence(MonitorInfo monitorInfo, SchedulerOccurrence occurrence, List<VCPSubFunction> days)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetOcurrence");
            // Clearing every flag first means that the switch below only has to turn days on, and
            // no day left over from an earlier schedule stays set.
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PersistentUSBCInputState, monitorInfo.SerialNumber, VCPSubFunction.PersistenUSBCInputStateOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekMondayStatus, monitorInfo.SerialNumber, VCPSubFunction.MondayOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekTuesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.TuesdayOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekWednesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.WednesdayOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekThursdayStatus, monitorInfo.SerialNumber, VCPSubFunction.ThursdayOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekFridayStatus, monitorInfo.SerialNumber, VCPSubFunction.FridayOff);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekSaturdayStatus, monitorInfo.SerialNumber, VCPSubFunction.SaturdayOff);
            // Today has no case, so a Today schedule leaves all seven flags off. Custom with a
            // null list does the same.
            switch (occurrence)
            {
                case SchedulerOccurrence.Tomorrow:
                    SetTomorrowOccursInMonitor(monitorInfo);
                    break;
                case SchedulerOccurrence.EveryDay:
                    SetEverydayOccurrsInMonitor(monitorInfo);
                    break;
                case SchedulerOccurrence.WeekDays:
                    SetWeekDaysOccursInMonitor(monitorInfo);
                    break;
                case SchedulerOccurrence.Weekends:
                    SetWeekendOccursInMonitor(monitorInfo);
                    break;
                case SchedulerOccurrence.Custom:
                    if (days != null)
                    {
                        SetCustomDaysOccursInMonitor(monitorInfo, days);
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Turns on the flag for tomorrow's weekday. If today is Saturday, tomorrow is Sunday, so
        /// the PersistentUSBCInputState feature is set on.
        /// </summary>
        private void SetTomorrowOccursInMonitor(MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetTomorrowOccursInMonitor");
            var tomorrowDay = DateTime.Now.AddDays(1).DayOfWeek;
            switch (tomorrowDay)
            {
                case DayOfWeek.Sunday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PersistentUSBCInputState, monitorInfo.SerialNumber, VCPSubFunction.PersistenUSBCInputStateOn);
                    break;
                case DayOfWeek.Monday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekMondayStatus, monitorInfo.SerialNumber, VCPSubFunction.MondayOn);
                    break;
                case DayOfWeek.Tuesday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekTuesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.TuesdayOn);
                    break;
                case DayOfWeek.Wednesday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekWednesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.WednesdayOn);
                    break;
                case DayOfWeek.Thursday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekThursdayStatus, monitorInfo.SerialNumber, VCPSubFunction.ThursdayOn);
                    break;
                case DayOfWeek.Friday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekFridayStatus, monitorInfo.SerialNumber, VCPSubFunction.FridayOn);
                    break;
                case DayOfWeek.Saturday:
                    MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekSaturdayStatus, monitorInfo.SerialNumber, VCPSubFunction.SaturdayOn);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns all seven flags on, with the Sunday flag written through PersistentUSBCInputState.
        /// </summary>
        private void SetEverydayOccurrsInMonitor(MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetEverydayOccurrsInMonitor");
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PersistentUSBCInputState, monitorInfo.SerialNumber, VCPSubFunction.PersistenUSBCInputStateOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekMondayStatus, monitorInfo.SerialNumber, VCPSubFunction.MondayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekTuesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.TuesdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekWednesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.WednesdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekThursdayStatus, monitorInfo.SerialNumber, VCPSubFunction.ThursdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekFridayStatus, monitorInfo.SerialNumber, VCPSubFunction.FridayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekSaturdayStatus, monitorInfo.SerialNumber, VCPSubFunction.SaturdayOn);
        }

        /// <summary>
        /// Turns on Monday to Friday only. The Saturday and Sunday flags stay off from the reset in
        /// SetOcurrence.
        /// </summary>
        private void SetWeekDaysOccursInMonitor(MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetWeekDaysOccursInMonitor");
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekMondayStatus, monitorInfo.SerialNumber, VCPSubFunction.MondayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekTuesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.TuesdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekWednesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.WednesdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekThursdayStatus, monitorInfo.SerialNumber, VCPSubFunction.ThursdayOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekFridayStatus, monitorInfo.SerialNumber, VCPSubFunction.FridayOn);
        }

        /// <summary>
        /// Turns on Sunday, through PersistentUSBCInputState, and Saturday.
        /// </summary>
        private void SetWeekendOccursInMonitor(MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetWeekendOccursInMonitor");
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PersistentUSBCInputState, monitorInfo.SerialNumber, VCPSubFunction.PersistenUSBCInputStateOn);
            MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekSaturdayStatus, monitorInfo.SerialNumber, VCPSubFunction.SaturdayOn);
        }

        /// <summary>
        /// Writes one flag per listed day. Duplicates rewrite the same flag, and values not matched
        /// below, SundayOn included, are skipped.
        /// </summary>
        private void SetCustomDaysOccursInMonitor(MonitorInfo monitorInfo, List<VCPSubFunction> days)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside SetCustomDaysOccursInMonitor");
            foreach (VCPSubFunction day in days)
            {
                switch (day)
                {
                    // Here the Sunday entry is expected as PersistenUSBCInputStateOn, the value
                    // stored in the monitor's Sunday flag.
                    case VCPSubFunction.PersistenUSBCInputStateOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PersistentUSBCInputState, monitorInfo.SerialNumber, VCPSubFunction.PersistenUSBCInputStateOn); break;
                    case VCPSubFunction.MondayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekMondayStatus, monitorInfo.SerialNumber, VCPSubFunction.MondayOn); break;
                    case VCPSubFunction.TuesdayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekTuesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.TuesdayOn); break;
                    case VCPSubFunction.WednesdayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekWednesdayStatus, monitorInfo.SerialNumber, VCPSubFunction.WednesdayOn); break;
                    case VCPSubFunction.ThursdayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekThursdayStatus, monitorInfo.SerialNumber, VCPSubFunction.ThursdayOn); break;
                    case VCPSubFunction.FridayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekFridayStatus, monitorInfo.SerialNumber, VCPSubFunction.FridayOn); break;
                    case VCPSubFunction.SaturdayOn: MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.DaysOfTheWeekSaturdayStatus, monitorInfo.SerialNumber, VCPSubFunction.SaturdayOn); break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Returns false when the serial is unknown. Otherwise it returns the result of deleting
        /// the task and switching the monitor timer off.
        /// </summary>
        public bool DisableScheduler(string serialNumber)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside DisableScheduler");
            bool status = false;
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                FillMonitorVcpDetails(monitorInfo);
                _currentSchedulerName = "DisplayControlTask_" + monitorInfo.SerialNumber;
                status = DeleteSchedulerWithName(_currentSchedulerName, monitorInfo);
            }
            return status;
        }

        /// <summary>
        /// Deletes every root-folder task that matches the name, then switches off whichever
        /// monitor timer the deleted task's action used, if the monitor supports that timer.
        /// </summary>
        private bool DeleteSchedulerWithName(string schedulerName, MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside DeleteSchedulerWithName");
            bool isDeleted = false;
            Tuple<string, VCPSubFunction, string> values = null;
            try
            {
                _logger.WriteLog(EventLevel.Verbose, "SchedulerHandler::DeleteScheduler - Start");
                using (TaskService taskService = new TaskService())
                {
                    // The name is used as a regex pattern that can match anywhere inside a task
                    // name. A task whose name contains this one, for example with a longer serial,
                    // is also returned and deleted.
                    Regex schedulerTail = new Regex("(" + schedulerName + ")");
                    var tasks = taskService.RootFolder.GetTasks(schedulerTail);
                    foreach (var task in tasks)
                    {
                        taskService.RootFolder.DeleteTask(task.Name);
                        // values holds the action of the last matching task. With no match it
                        // stays null, so reading Item2 below throws into the catch, which logs the
                        // error and returns false.
                        values = GetValuesFromTaskAction(task.Definition.Actions);
                        isDeleted = true;
                    }
                }
                // PowerButtonOff marks a power-off task. Any other action value, including the
                // zero value from a failed parse, takes the sleep-timer branch.
                if (values.Item2 == VCPSubFunction.PowerButtonOff)
                {
                    // When the monitor supports the timer, the VCP write result replaces
                    // isDeleted. Otherwise isDeleted reflects only whether a task was deleted.
                    if (monitorInfo?.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.PowerOffTimer) != null)
                    {
                        isDeleted = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PowerOffTimer, monitorInfo.SerialNumber, VCPSubFunction.SetPowerOffTimerOff);
                    }
                }
                else
                {
                    if (monitorInfo?.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.SleepTimer) != null)
                    {
                        isDeleted = MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.SleepTimer, monitorInfo.SerialNumber, VCPSubFunction.SetSleepTimerOff);
                    }
                }
                _logger.WriteLog(EventLevel.Verbose, "SchedulerHandler::DeleteScheduler - End");
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                isDeleted = false;
            }
            return isDeleted;
        }

        /// <summary>
        /// Applies one scheduler message as a single VCP write. The message uses the
        /// "serial|code#value~occurrence" layout that SaveSchedulerInTask puts into task arguments,
        /// and the occurrence part is read but not used.
        /// </summary>
        private void ProcessSchedulerMessage(string message)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "SchedulerHandler::ProcessSchedulerMessage - Start");
                if (!string.IsNullOrEmpty(message))
                {
                    _logger.WriteLog(EventLevel.Informational, "SchedulerHandler::ProcessSchedulerMessage - Received message is : " + message);
                    var parts = message.Split('|');
                    // A message without '|' makes parts[1] throw. The catch below logs the
                    // exception, so a malformed message is dropped rather than crashing the
                    // handler.
                    var part2 = parts[1].Split('~');
                    if (part2 != null && part2.Length > 0)
                    {
                        var subPart1 = part2[0].Split('#');
                        // Enum.TryParse also accepts a numeric string, so the integer code written
                        // by SaveSchedulerInTask parses to the matching VCPMasterFunction. Input
                        // without '#' or with a non-numeric value is skipped with no log entry.
                        if (subPart1.Count() > 1 && Enum.TryParse(subPart1[0], out VCPMasterFunction vcpCode) && int.TryParse(subPart1[1], out int vcpValue))
                        {
                            _logger.WriteLog(EventLevel.Informational, $"SchedulerHandler::ProcessSchedulerMessage - VCP Code is : {vcpCode}, Value : {vcpValue}");
                            string serialNumber = parts[0].Trim();
                            // Searches the monitor list for the serial and uses the first match
                            // found.
                            var validMonitors = MonitorHelper.Instance.MonitorListDetails?.Where(display => display.SerialNumber == serialNumber);
                            if (validMonitors.Any())
                            {
                                MonitorInfo monitorInfo = validMonitors.First();
                                // The integer value is cast straight to VCPSubFunction with no
                                // range check, so any integer gets through to the monitor write.
                                if (MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(vcpCode, monitorInfo.SerialNumber, (VCPSubFunction)vcpValue))
                                {
                                    _logger.WriteLog(EventLevel.Informational, $"SchedulerHandler::ProcessSchedulerMessage - Successfully applied VCP" +
                                   $"Handle : {monitorInfo.MonitorHandle}");
                                }
                                else
                                {
                                    _logger.WriteLog(EventLevel.Error, $"SchedulerHandler::ProcessSchedulerMessage - Failed VCP Execution " +
                                   $"Handle : {monitorInfo.MonitorHandle}");
                                }
                            }
                            else
                            {
                                _logger.WriteLog(EventLevel.Error, $"SchedulerHandler::ProcessSchedulerMessage - No monitors found with Serial : {serialNumber}");
                            }
                        }
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Error, $"SchedulerHandler::ProcessSchedulerMessage - VCP code Argument is null");
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Error, $"SchedulerHandler::ProcessSchedulerMessage - Received an empty message");
                }
                _logger.WriteLog(EventLevel.Informational, "SchedulerHandler::ProcessSchedulerMessage - End");

            }
            catch (Exception ex)
            {
                _logger?.LogException(ex);
            }
        }
        /// <summary>
        /// Loads VCP features only when the list is null or empty, and otherwise reports Success
        /// without touching the monitor.
        /// </summary>
        public VCPErrorCode FillMonitorVcpDetails(MonitorInfo monitorInfo)
        {

            // Filling the Monitor VCP details again if vcpMasterFeatures null for this Monitor or else global list will not contain the updated vcpMasterFeatures
            if (monitorInfo?.VCPMasterFeatures == null || monitorInfo?.VCPMasterFeatures.Count == 0)
            {
                // The ref reassignment only reaches this method's own parameter. Callers see
                // updates only if the enumerator fills the passed object in place.
                return (_displayEnumerator?.FillVCPBasedDetails(ref monitorInfo)).Value;
            }

            return VCPErrorCode.Success;
        }

        /// <summary>
        /// Appends the stored schedule to data and returns whether a live schedule was found. With
        /// no matching task, data is left unchanged and the method returns false.
        /// </summary>
        public bool GetScheduledDetails(string serialNumber, ref ArrayList data)
        {
            _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside GetScheduledDetails");
            bool taskExists = false;

            // If the lookup fails, monitorInfo is null. The task search then uses the name left
            // over from an earlier call, and the feature check below sends the call down the
            // task-based path.
            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                FillMonitorVcpDetails(monitorInfo);
                _currentSchedulerName = "DisplayControlTask_" + monitorInfo.SerialNumber;
            }
            _currentCultureInfo = CultureInfo.CurrentCulture;

            using (TaskService taskService = new TaskService())
            {
                // Only the first task returned is read back.
                Regex schedulerTail = new Regex("(" + _currentSchedulerName + ")");
                var tasks = taskService.RootFolder.GetTasks(schedulerTail);
                if (tasks?.Count > 0)
                {
                    _logger.WriteLog(EventLevel.Informational, "PowerSchedulerHandler: Inside GetScheduledDetails : Scheduler tasks exists");
                    var task = tasks[0];
                    var values = GetValuesFromTaskAction(task.Definition.Actions);
                    // The first entry appended is the action, decided by whether the stored value
                    // is PowerButtonOff.
                    var isPowerOffSchedulerType = values.Item2 == VCPSubFunction.PowerButtonOff;
                    var schedulerAction = isPowerOffSchedulerType ? SchedulerAction.PowerOff : SchedulerAction.Sleep;
                    data.Add(schedulerAction);

                    // A failed parse leaves occurrence at the enum's zero value.
                    Enum.TryParse<SchedulerOccurrence>(values.Item1, out SchedulerOccurrence occurrence);

                    // The monitor's own timer values are used when it exposes the timer feature
                    // that matches the stored action. Otherwise the details come from the task
                    // trigger.
                    if ((isPowerOffSchedulerType && monitorInfo?.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.PowerOffTimer) != null) ||
                   (!(isPowerOffSchedulerType) && monitorInfo?.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.SleepTimer) != null))
                    {
                        // The VCP path appends [occurrence, custom days if Custom, action, time]
                        // after the leading action, so the action appears twice in data.
                        data.Add(occurrence);
                        taskExists = GetVCPSchedulerDetails(monitorInfo.SerialNumber, occurrence, ref data);
                    }
                    else
                    {
                        taskExists = FillTaskBasedDetails(task, occurrence, ref data);
                    }
                }
            }
            return taskExists;
        }

        /// <summary>
        /// Reads the time and occurrence from the first trigger. A one-time trigger appends
        /// [occurrence, time], and a weekly one appends [time, occurrence, end date, custom days].
        /// </summary>
        private protected bool FillTaskBasedDetails(Microsoft.Win32.TaskScheduler.Task task, SchedulerOccurrence occurrence, ref ArrayList data)
        {
            bool taskExists = false;
            string scheduledTime = string.Empty;
            string date;

            // Only the first trigger is checked. Tasks built by SaveSchedulerInTask have exactly
            // one.
            if (task.Definition.Triggers[0] is TimeTrigger timeTrigger) //Fill Saved Details - One time
            {
                _logger.WriteLog(EventLevel.Informational, $"PowerSchedulerHandler::GetScheduledDetails - " + $"One time task with Occurs value - {occurrence}");
                // A Today task counts as live only while its end boundary falls on today's date.
                // After midnight it is reported as expired.
                if (occurrence == SchedulerOccurrence.Today && System.DateTime.Now.Date == timeTrigger.EndBoundary.Date)
                {
                    scheduledTime = timeTrigger.StartBoundary.ToString(_dateTimeFormat, _currentCultureInfo);
                    data.Add(occurrence);
                    data.Add(scheduledTime);
                    taskExists = true;
                }
                else if (occurrence == SchedulerOccurrence.Tomorrow)
                {
                    // A Tomorrow task whose end day has arrived is reported as Today. One whose
                    // end is still tomorrow keeps Tomorrow. Any other end day still appends the
                    // occurrence with an empty time and returns true.
                    if ((System.DateTime.Now.Date == timeTrigger.EndBoundary.Date))
                    {
                        scheduledTime = timeTrigger.StartBoundary.ToString(_dateTimeFormat, _currentCultureInfo);
                        occurrence = SchedulerOccurrence.Today;
                    }
                    else if ((System.DateTime.Now.AddDays(1).Date == timeTrigger.EndBoundary.Date))
                    {
                        scheduledTime = timeTrigger.StartBoundary.ToString(_dateTimeFormat, _currentCultureInfo);
                    }
                    data.Add(occurrence);
                    data.Add(scheduledTime);
                    taskExists = true;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, $"PowerSchedulerHandler::GetScheduledDetails - " + $"Scheduler was expired");
                }
            }
            else if (task.Definition.Triggers[0] is WeeklyTrigger weeklyTrigger) //Fill Saved Details - Recurring
            {
                _logger.WriteLog(EventLevel.Informational, $"PowerSchedulerHandler::GetScheduledDetails - " + $"Weekly task with Occurs value - {occurrence}");
                // A weekly task is live while its end date is today or later.
                if (weeklyTrigger.EndBoundary.Date >= System.DateTime.Now.Date)
                {
                    scheduledTime = weeklyTrigger.StartBoundary.ToString(_dateTimeFormat, _currentCultureInfo);
                    data.Add(scheduledTime);
                    data.Add(occurrence);
                    // ToShortDateString already formats with the current culture, so the following
                    // ToString returns that same text.
                    date = weeklyTrigger.EndBoundary.Date.ToShortDateString().ToString(_currentCultureInfo);
                    data.Add(date);
                    if (occurrence == SchedulerOccurrence.Custom)
                    {
                        FillCustomRepeatDays(weeklyTrigger, ref data);
                    }
                    taskExists = true;
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, $"PowerSchedulerHandler::GetScheduledDetails - " + $"Schedule was expired");
                }
            }
            return taskExists;
        }

        /// <summary>
        /// Turns each set bit in the trigger mask into a day-on value, in Sunday to Saturday order:
        /// a Monday|Friday mask appends MondayOn and then FridayOn.
        /// </summary>
        private void FillCustomRepeatDays(WeeklyTrigger weeklyTrigger, ref ArrayList data)
        {
            _logger.WriteLog(EventLevel.Warning, $"PowerSchedulerHandler : FillCustomRepeatDays");
            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Sunday) != 0)
            {
                data.Add(VCPSubFunction.SundayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Monday) != 0)
            {
                data.Add(VCPSubFunction.MondayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Tuesday) != 0)
            {
                data.Add(VCPSubFunction.TuesdayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Wednesday) != 0)
            {
                data.Add(VCPSubFunction.WednesdayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Thursday) != 0)
            {
                data.Add(VCPSubFunction.ThursdayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Friday) != 0)
            {
                data.Add(VCPSubFunction.FridayOn);
            }

            if (((ushort)weeklyTrigger.DaysOfWeek & (ushort)DaysOfTheWeek.Saturday) != 0)
            {
                data.Add(VCPSubFunction.SaturdayOn);
            }
        }

        /// <summary>
        /// Reads the monitor's timers, checking the power-off timer before the sleep timer. Custom
        /// day flags are appended first if a timer was on, then the action and the formatted time.
        /// </summary>
        public bool GetVCPSchedulerDetails(string serialNumber, SchedulerOccurrence occurrence, ref ArrayList data)
        {
            _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetVCPSchedulerDetails");
            bool status = false;
            VCPSubFunction vcpSubFunction;
            string scheduleValue = string.Empty;
            SchedulerAction schedulerAction = SchedulerAction.PowerOff;
            MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo);
            // The sleep timer is checked only if the power-off timer could not be read or is not
            // on.
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimer, out vcpSubFunction) && vcpSubFunction == VCPSubFunction.SetPowerOffTimerOn)
            {
                _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetVCPSchedulerDetails : Getting power off timer values");
                if (GetSchedulerDateTime(monitorInfo, VCPMasterFunction.PowerOffTimer, out scheduleValue))
                {
                    status = true;
                    schedulerAction = SchedulerAction.PowerOff;
                }
            }
            else if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.SleepTimer, out vcpSubFunction) && vcpSubFunction == VCPSubFunction.SetSleepTimerOn)
            {
                _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetVCPSchedulerDetails : Getting sleep off timer values");
                if (GetSchedulerDateTime(monitorInfo, VCPMasterFunction.SleepTimer, out scheduleValue))
                {
                    status = true;
                    schedulerAction = SchedulerAction.Sleep;
                }
            }

            // Day flags are added only for Custom schedules whose timer time was read
            // successfully.
            if (status && occurrence == SchedulerOccurrence.Custom)
            {
                FillCustomRepeatDaysFromMonitor(monitorInfo, ref data);
            }
            // These two entries are appended whatever the outcome. If no timer was on, they are
            // the default PowerOff and an empty time.
            data.Add(schedulerAction);
            data.Add(scheduleValue);
            return status;
        }

        /// <summary>
        /// Reads the target hour and minute for the given timer and formats them as a 12-hour time.
        /// Returns false, with an empty string, if either read fails or the timer is neither of the
        /// two handled ones.
        /// </summary>
        private bool GetSchedulerDateTime(MonitorInfo monitorInfo, VCPMasterFunction vcpMasterFunction, out string timeValue)
        {
            _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetSchedulerDateTime");
            bool status = false;
            timeValue = string.Empty;

            if (vcpMasterFunction == VCPMasterFunction.PowerOffTimer)
            {
                _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetSchedulerDateTime : Power off timer");
                if (MonitorHelper.Instance.GetContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeHHValue, out int hour) &&
                    MonitorHelper.Instance.GetContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.PowerOffTimeMMValue, out int minute))
                {
                    timeValue = GetScheduledDate(hour, minute);
                    status = true;
                }
            }
            else if (vcpMasterFunction == VCPMasterFunction.SleepTimer)
            {
                _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetSchedulerDateTime : Sleep timer");
                if (MonitorHelper.Instance.GetContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.SleepTimeHHValue, out int hour) &&
                    MonitorHelper.Instance.GetContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.SleepTimeMMValue, out int minute))
                {
                    timeValue = GetScheduledDate(hour, minute);
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Formats the monitor's 24-hour values in the same style as _dateTimeFormat. For hour 19
        /// and minute 5, "19:05" becomes "07:05PM" in a culture whose PM designator is "PM". An
        /// hour outside 0 to 23 or a minute outside 0 to 59 makes ParseExact throw.
        /// </summary>
        private protected string GetScheduledDate(int hour, int minute)
        {
            _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : GetScheduledDate");
            var culture = CultureInfo.CurrentCulture;
            var time = DateTime.ParseExact(hour.ToString().PadLeft(2, '0') + ":" + minute.ToString().PadLeft(2, '0'), "HH:mm", culture);
            return time.ToString("hh:mmtt", culture);
        }

        /// <summary>
        /// Appends each of the seven day flags that could be read, in Sunday to Saturday order,
        /// with Sunday taken from PersistentUSBCInputState. Both on and off values are added, and a
        /// failed read is left out, so the count can be below seven.
        /// </summary>
        private void FillCustomRepeatDaysFromMonitor(MonitorInfo monitorInfo, ref ArrayList days)
        {
            _logger.WriteLog(EventLevel.Warning, "PowerSchedulerHandler : FillCustomRepeatDaysFromMonitor");
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.PersistentUSBCInputState, out VCPSubFunction value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekMondayStatus, out value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekTuesdayStatus, out value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekWednesdayStatus, out value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekThursdayStatus, out value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekFridayStatus, out value))
            {
                days.Add(value);
            }
            if (MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(monitorInfo.SerialNumber, VCPMasterFunction.DaysOfTheWeekSaturdayStatus, out value))
            {
                days.Add(value);
            }
        }
    }
}
