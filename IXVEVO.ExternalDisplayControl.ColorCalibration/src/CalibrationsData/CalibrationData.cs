using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.CalibrationsData
{
	/// <summary>
	/// This class encapsulates the calibration data for the calibration, validation and reports
	/// </summary>
	public static class CalibrationData
	{
		/// <summary>
		/// To find the type is 5K or 10K
		/// </summary>
		public static string BrightnessType { get; set; }

		/// <summary>
		/// To find the type is G22, sRGB, BT1886_Convert2G22
		/// </summary>
		public static string GammaType { get; set; }

		/// <summary>
		/// To find the type is SRGB, P3, User
		/// </summary>
		public static string GamutType { get; set; }

		/// <summary>
		/// To find the type is W5000, W4500, W6000
		/// </summary>
		public static string LightBrightType { get; set; }

		/// <summary>
		///  To find the type is Train, Train1, User_Fine, User_Fast
		/// </summary>
		public static string WorkType { get; set; }

		/// <summary>
		/// To find the type is D65, D50, D55, D93, D75, User
		/// </summary>
		public static string WhitePointType { get; set; }

		/// <summary>
		///  To get the color preset selected value
		/// </summary>
		public static string ColorPresetValue { get; set; }

		/// <summary>
		///  To get the brightness slider selected value, this can 5K or 10K
		/// </summary>
		public static string BrightnessValue { get; set; }

		/// <summary>
		/// Get the the gamma mode selected value, this can G22, sRGB, BT1886_Convert2G22
		/// </summary>
		public static string GammaValue { get; set; }

		/// <summary>
		///  Get the the ergonomic mode selected value, this can W5000, W450, W6000
		/// </summary>
		public static string LightBrightValue { get; set; }

		/// <summary>
		///   Get the the train mode selected value, this can FullTrain, QuickTrain
		/// </summary>
		public static string WorkTypeValue { get; set; }

		/// <summary>
		/// To find the calibration type value like, Unknown, Train, Validation, Rollback and GenerateReport
		/// </summary>
		public static string CalibrationType { get; set; }

		/// <summary>
		/// To Get and Set saved preset name
		/// </summary>
		public static string PresetName { get; set; }

		/// <summary>
		/// To Get and Set the modified preset name
		/// </summary>
		public static string ModPresetName { get; set; }

		/// <summary>
		/// To set and Get the modified preset name when mode is modified
		/// </summary>
		public static string ModifiedPresetNameOnSelection { get; set; }

		/// <summary>
		/// To Get and Set the serial number to identify the calibration target device
		/// </summary>
		public static string TargetSerialNo { get; set; }

		/// <summary>
		/// To get and set the Gamut Red X axis value
		/// </summary>
		public static double GamutRedXValue { get; set; }

		/// <summary>
		/// To get and set the Gamut Red Y axis value
		/// </summary>
		public static double GamutRedYValue { get; set; }

		/// <summary>
		/// To get and set the Gamut Green X axis value
		/// </summary>
		public static double GamutGreenXValue { get; set; }

		/// <summary>
		/// To get and set the Gamut Green Y axis value
		/// </summary>
		public static double GamutGreenYValue { get; set; }

		/// <summary>
		/// To get and set the Gamut Blue X axis value
		/// </summary>
		public static double GamutBlueXValue { get; set; }

		/// <summary>
		/// To get and set the Gamut Blue Y axis value
		/// </summary>
		public static double GamutBlueYValue { get; set; }

		/// <summary>
		/// To get and set the White point X axis value
		/// </summary>
		public static double WhitePointXValue { get; set; }

		/// <summary>
		/// To get and set the Whitepoint Y axis value
		/// </summary>
		public static double WhitePointYValue { get; set; }

		/// <summary>
		/// I hold general error code value which will be displayed to user
		/// </summary>
		public static uint GeneralErrorCode { get; set; }

		/// <summary>
		/// I hold application start date and time
		/// </summary>
		public static DateTime AppRunDate { get; set; }

		/// <summary>
		/// I hold application run date in string format as this is used for reports
		/// </summary>
		public static string StrAppRunDate { get; set; }

		/// <summary>
		/// To Reset all the calibration data
		/// </summary>
		public static void ResetCalibrationValues()
		{
			// Every selection and gamut coordinate is cleared so a later calibration starts from
			// nothing set.
			GamutType = string.Empty;
			WhitePointType = string.Empty;
			GammaType = string.Empty;
			BrightnessType = string.Empty;
			WorkType = string.Empty;
			LightBrightType = string.Empty;
			ColorPresetValue = string.Empty;
			BrightnessValue = string.Empty;
			GammaValue = string.Empty;
			LightBrightValue = string.Empty;
			WorkTypeValue = string.Empty;
			CalibrationType = string.Empty;
			TargetSerialNo = string.Empty;
			WhitePointXValue = 0.0;
			WhitePointYValue = 0.0;
			GamutRedXValue = 0.0;
			GamutRedYValue = 0.0;
			GamutGreenXValue = 0.0;
			GamutGreenYValue = 0.0;
			GamutBlueXValue = 0.0;
			GamutBlueYValue = 0.0;
			// In recalibration the modified preset name is kept so the preset being recalibrated
			// keeps its name; otherwise the name is cleared. ModPresetName itself is not reset
			// here.
			if (CalibrationOptions.CalibrationMode == (uint)CalibrationMode.Recalibrate)
			{
				PresetName = ModPresetName;
			}
			else
			{
				PresetName = string.Empty;
			}
		}
	}
}
