/*
 * A plain data holder for one display's calibration-reminder settings: device identity and last
 * calibration, plus whether, how often and how to notify; it contains no logic.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationReminder
{
	public class CalibrationReminderData
	{
		public string SerialNumber { get; set; }
		public DateTime CalibrationDateTime { get; set; }
		public int BackLightHours { get; set; }
		public bool IsReminderEnabled { get; set; }
		public ReminderType ReminderBasedOn { get; set; }
		public int OccurrenceValue { get; set; }
		public NotificationType NotificationType { get; set; }
		public DayOfWeek DayOfWeek { get; set; }
	}
}
