/*
 * Drives a colorimeter through NativeXritei1DisplayApi native calls. OpenColoriMeter initialises
 * the library, takes the first device, installs a key and opens the device. It then loads a
 * calibration file chosen by the product code given at construction and sets the measurement mode.
 * MeasureXYZ reads through the stored handle until CloseDevice closes the device and tears the
 * library down. DevHandle and IsInited record what CloseDevice must release, and GetDeviceCount
 * runs its own initialise-and-close cycle through the same fields.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using System.IO;
using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters
{
    using IntPtr = System.IntPtr;

    public class Xritei1DisplayColorimeter : Colorimeter
    {
        /// <summary>
        /// Lookup key into edrDictionary, set once in the constructor. A null value makes
        /// Dictionary.ContainsKey throw in OpenColoriMeter.
        /// </summary>
        private string _productCode { get; set; }
        /// <summary>
        /// Native calls here report success with this value; any other value is logged and treated
        /// as failure.
        /// </summary>
        private const int XriteSuccess = 0;

        // I1D3MeasurementModes
        private const int MeasureModeCRT = 0;
        
        // Keys
        private readonly byte[] HPKey = { 0, 0, 0, 0, 0, 0, 0, 0 };
        private readonly byte[] RtKey = { 0, 0, 0, 0, 0, 0, 0, 0 };
        private readonly byte[] LmKey = { 0, 0, 0, 0, 0, 0, 0, 0 };
        private readonly byte[] ViKey = { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// Maps a product code to the calibration file name that OpenColoriMeter loads, and several
        /// codes share one file. Lookup uses the default string comparer, so a code must match
        /// exactly, including case. A code absent from the map leaves the file name empty.
        /// </summary>
        private Dictionary<string, string> edrDictionary = new Dictionary<string, string>()
        {
            {"HPN36BE", "HPN36BE_Z27xs_2020-10-22_14h28.edr"},   // When updating the dictionary, update the .edr file name as well
            {"HPN36BF", "HPN36BE_Z27xs_2020-10-22_14h28.edr"},
            {"HPN36BC", "HPN36BE_Z27xs_2020-10-22_14h28.edr"},
            {"HPN36BA", "HPN36BA_Z25xs_2020-10-22_17h30.edr"},
            {"HPN36B9", "HPN36BA_Z25xs_2020-10-22_17h30.edr"},
            {"HPN36BB", "HPN36BA_Z25xs_2020-10-22_17h30.edr"},
            {"HPN398A", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3989", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3992", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3994", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN398B", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN398C", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN399E", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3990", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3991", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN398E", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3A09", "HPN3A09_2023-12-19_08h45.edr"},
            {"HPN3A08", "HPN3A09_2023-12-19_08h45.edr"},
            {"HPN3A07", "HPN3A09_2023-12-19_08h45.edr"},
            {"HPN3A85", "HPN3A09_2023-12-19_08h45.edr"},
            {"HPN3A0A", "HPN3A09_2023-12-19_08h45.edr"},
            {"HPN3A0E", "HPN3A0E_2023-12-19_13h56.edr"},
            {"HPN3A0F", "HPN3A0E_2023-12-19_13h56.edr"},
            {"HPN3A0B", "HPN3A0E_2023-12-19_13h56.edr"},
            {"HPN3A0C", "HPN3A0E_2023-12-19_13h56.edr"},
            {"HPN3A12", "HPN3A12_2023-12-15_12h19.edr"},
            {"HPN3A10", "HPN3A12_2023-12-15_12h19.edr"},
            {"HPN3A86", "HPN3A12_2023-12-15_12h19.edr"},
            {"HPN3A11", "HPN3A12_2023-12-15_12h19.edr"},
            {"HPN3A13", "HPN3A12_2023-12-15_12h19.edr"},
            {"HPN399F", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A84", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A01", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A02", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A03", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A05", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3A06", "HPN3989_2023-11-22_13h35.edr"},
            {"HPN3996", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3A87", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3998", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3999", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN399A", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN399C", "HPN3990_2023-11-22_13h25.edr"},
            {"HPN3A37", "HPN3A38_2024-05-23_10h40.edr"},
            {"HPN3A38", "HPN3A38_2024-05-23_10h40.edr"},
            {"HPN3A39", "HPN3A38_2024-05-23_10h40.edr"},
            {"HPN3A3A", "HPN3A38_2024-05-23_10h40.edr"},
            {"HPN3B41", "HPN3B41_2025-07-01_10h57.edr"},
            {"HPN3B40", "HPN3B41_2025-07-01_10h57.edr"},
            {"HPN3B3F", "HPN3B41_2025-07-01_10h57.edr"},
            {"HPN3B42", "HPN3B41_2025-07-01_10h57.edr"},
            {"HPN3B20", "HPN3B41_2025-07-01_10h57.edr"},
        };

        /// <summary>
        /// IntPtr.Zero means no device is open. MeasureXYZ refuses to run while it is zero, and
        /// CloseDevice resets it.
        /// </summary>
        private IntPtr DevHandle = IntPtr.Zero;

        /// <summary>
        /// Set once I1d3Initialize succeeds. CloseDevice calls I1d3Destroy only while it is true,
        /// then clears it.
        /// </summary>
        private bool IsInited = false;

        private readonly ILogger logger;

        /// <summary>
        /// Passed to I1d3SetIntegrationTime, and only in the BlackLuminescence calibration mode.
        /// </summary>
        private const double delayTime = 5.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public Xritei1DisplayColorimeter(string productCode)
        {
            logger = CalibrationLogger.Instance.Logger;
            _productCode = productCode;
        }

        /// <summary>
        /// Get count of the i1Display colorimeter devices
        /// </summary>
        /// <returns></returns>
        public override int GetDeviceCount()
        {
            // Initialises the library only to count devices, then tears it down through
            // CloseDevice, and returns 0 when initialisation fails. If a device is already open,
            // this closes it as well, because CloseDevice also releases DevHandle.
            int result = NativeXritei1DisplayApi.I1d3Initialize();
            if (XriteSuccess != result)
            {
                return 0;
            }

            uint val = NativeXritei1DisplayApi.I1d3GetNumberOfDevices();
            IsInited = true;

            CloseDevice();

            return (int)val;
        }

        /// <summary>
        /// Open colorimeter device
        /// </summary>
        public override bool OpenColoriMeter()
        {
            // Every failure return below leaves IsInited set, and DevHandle possibly assigned, so
            // the caller still has to call CloseDevice to release the library.
            int result = NativeXritei1DisplayApi.I1d3Initialize();
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, "I1d3Initialize failed");
                return false;
            }
            IsInited = true;

            uint val = NativeXritei1DisplayApi.I1d3GetNumberOfDevices();
            if (0 == val)
            {
                logger.WriteLog(EventLevel.Error, "I1d3GetNumberOfDevices failed");
                return false;
            }

            // Only device index 0 is opened, even when several devices are attached.
            result = NativeXritei1DisplayApi.I1d3GetDeviceHandle(0, ref DevHandle);
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, $"I1d3GetDeviceHandle failed {result}");
                return false;
            }

            // OverrideDeviceDefaults - mandatory fuction
            result = NativeXritei1DisplayApi.I1d3OverrideDeviceDefaults(0, 0, this.HPKey);
            // Each key is installed and then an open is attempted. Keys are tried in the order
            // IXVEVO, Rt, Lm, Vi, and the first key that lets I1d3DeviceOpen succeed stays in
            // effect. The override result is only logged; success is judged by the open call.
            logger.WriteLog(EventLevel.Informational, $"I1d3OverrideDeviceDefaults[HPKey]-Result = {result}");
            result = NativeXritei1DisplayApi.I1d3DeviceOpen(DevHandle);

            if (XriteSuccess != result)
            {
                result = NativeXritei1DisplayApi.I1d3OverrideDeviceDefaults(0, 0, this.RtKey);
                logger.WriteLog(EventLevel.Informational, $"I1d3OverrideDeviceDefaults[RtKey]-Result = {result}");
                result = NativeXritei1DisplayApi.I1d3DeviceOpen(DevHandle);
                if (XriteSuccess != result)
                {
                    result = NativeXritei1DisplayApi.I1d3OverrideDeviceDefaults(0, 0, this.LmKey);
                    logger.WriteLog(EventLevel.Informational, $"I1d3OverrideDeviceDefaults[LmKey]-Result = {result}");
                    result = NativeXritei1DisplayApi.I1d3DeviceOpen(DevHandle);
                    if (XriteSuccess != result)
                    {
                        result = NativeXritei1DisplayApi.I1d3OverrideDeviceDefaults(0, 0, this.ViKey);
                        logger.WriteLog(EventLevel.Informational, $"I1d3OverrideDeviceDefaults[ViKey]-Result = {result}");
                        result = NativeXritei1DisplayApi.I1d3DeviceOpen(DevHandle);
                        if (XriteSuccess != result)
                        {
                            logger.WriteLog(EventLevel.Error, "I1d3DeviceOpen failed");
                            return false;
                        }
                    }
                }
            }

            // inMode is CrtMode
            string edrPath = string.Empty;

            // An unknown product code keeps edrPath empty, so the path built below is just the
            // directory plus a trailing backslash. The result of I1d3SetCalibrationFromFile then
            // decides whether opening fails.
            if (edrDictionary.ContainsKey(_productCode))
            {
                edrPath = edrDictionary[_productCode];
            }

            // Calibration files are looked for beside the executing assembly. The separator is a
            // literal backslash, so the path is in Windows form.
            string startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var eDevider = (char)92; //0x5c
            edrPath = startPath + eDevider + edrPath;

            result = NativeXritei1DisplayApi.I1d3SetCalibrationFromFile(DevHandle, edrPath);
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, $"I1d3SetCalibrationFromFile failed {result}");
                return false;
            }

            result = NativeXritei1DisplayApi.I1d3SetMeasurementMode(DevHandle, MeasureModeCRT);
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, $"I1d3SetMeasurementMode failed {result}");
                return false;
            }

            // Integration time is set only when CalibrationOptions.CalibrationMode is
            // BlackLuminescence; in other modes this method does not set it.
            if (CalibrationOptions.CalibrationMode == (uint)CalibrationMode.BlackLuminescence)
            {
                result = NativeXritei1DisplayApi.I1d3SetIntegrationTime(DevHandle, delayTime);
                if (XriteSuccess != result)
                {
                    logger.WriteLog(EventLevel.Error, $"I1d3SetIntegrationTime failed {result}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Close i1Display colorimeter device
        /// </summary>
        public override bool CloseDevice()
        {
            logger.WriteLog(EventLevel.Error, $"Xritei1DisplayColorimeter::CloseDevice - Entering CloseDevice. Device handle = {this.DevHandle}");
            // A zero handle skips I1d3DeviceClose and an unset IsInited skips I1d3Destroy, so a
            // repeated call does no native work.
            try
            {
                if (IntPtr.Zero != DevHandle)
                {
                    int result = NativeXritei1DisplayApi.I1d3DeviceClose(DevHandle);
                    if (XriteSuccess != result)
                    {
                        logger.WriteLog(EventLevel.Error, "I1d3DeviceClose failed");
                    }
                    // The handle is cleared even when the close fails, so a later call does not
                    // retry it.
                    DevHandle = IntPtr.Zero;
                }

                if (IsInited)
                {
                    int result = NativeXritei1DisplayApi.I1d3Destroy();
                    if (XriteSuccess != result)
                    {
                        logger.WriteLog(EventLevel.Error, "I1d3Destroy failed");
                    }
                }
                IsInited = false;
                logger.WriteLog(EventLevel.Error, $"Xritei1DisplayColorimeter::CloseDevice - Leaving CloseDevice");
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
            }
            // Returns true in every case; close and destroy failures, and exceptions, are only
            // logged.
            return true;
        }

        /// <summary>
        /// Measure current XYZ 
        /// </summary>
        /// <param name="meas"></param>
        public override bool MeasureXYZ(ref XYZ meas)
        {
            if (IntPtr.Zero == DevHandle)
            {
                logger.WriteLog(EventLevel.Error, "MeasureXYZ Handle is zero");
                return false;
            }

            // Perform the measurement
            XriteXYZ cal = new XriteXYZ();
            int result = NativeXritei1DisplayApi.I1d3MeasureXYZ(DevHandle, ref cal);
            // Waits 200 ms after every measurement attempt, success or failure, before the result
            // is checked, so each call takes at least that long.
            Thread.Sleep(200);
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, $"I1d3MeasureXYZ failed {result}");
                return false;
            }
            // meas is written only on success, so a failed call leaves the caller's previous
            // values intact.
            meas.X = cal.X;
            meas.Y = cal.Y;
            meas.Z = cal.Z;
            return true;
        }

        /// <summary>
        /// Background Diffuse param: 0 for diffuser not deployed 1 for diffuser deployed
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool ReadDiffuserPosition(ref byte position)
        {
            // There is no handle check here, so DevHandle is passed as it is, and position is left
            // unchanged when the native call fails.
            byte pos = 0;
            int result = NativeXritei1DisplayApi.I1d3ReadDiffuserPosition(DevHandle, ref pos);
            if (XriteSuccess != result)
            {
                logger.WriteLog(EventLevel.Error, "I1d3ReadDiffuserPosition failed");
                return false;
            }
            position = pos;
            return true;
        }
    }
}
