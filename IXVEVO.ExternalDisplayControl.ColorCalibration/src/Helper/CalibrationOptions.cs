/*
 * Holds process-wide calibration settings as static properties that any code can read or replace,
 * and creates the colorimeter driver chosen for the session. Each creation method stores a new
 * instance in colorimeterHandler and replaces whichever one was held before, so later reads of
 * that property see the instance from the last creation method called.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using System;
using System.Windows;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Helper
{
    public static class CalibrationOptions
    {
        public static ICalibrationHandler displayHandler { get; set; }
        public static string serialNumber { get; set; }
        public static Colorimeter colorimeterHandler { get; set; }
        public static uint CalibrationMode { get; set; }
        public static string SimulationBasePath { get; set; }

        /// <summary>
        /// This property can be assigned only from inside this class.
        /// </summary>
        public static IntPtr MonitorHandle { get; private set; }

        public static Rect MonitorRect { get; set; }
        public static int kClmtrCalFileID { get; set; } = 14;

        public static bool IsLightTheme { get; set; }

        public static byte PresetNum { get; set; } = 255;
        public static String ProductCode { set; get; }
        public static MonitorScalarTypes ScalerType { get; set; }

        public static void ColoriMeterInstanceCreationKlein()
        {
            
            colorimeterHandler = new KleinColorimeter();
        }

        public static void ColoriMeterInstanceCreationXritei1Display()
        {
            // ProductCode is passed as it stands at call time, so set ProductCode before calling
            // this method.
            colorimeterHandler = new Xritei1DisplayColorimeter(CalibrationOptions.ProductCode);
        }
        public static void ColoriMeterInstanceCreationXritei1Pro()
        {
            colorimeterHandler = new Xritei1ProColorimeter();
        }

        public static void ColoriMeterInstanceCreationUprTek()
        {
            colorimeterHandler = new UprTekColorimeter();
        }

        public static void ColoriMeterInstanceCreationCRHundred()
        {
            colorimeterHandler = new CRDevice();
        }


    }
}
