/*
 * Wraps two native APIs, NativeXritei1Pro3Api and NativeXritei1Pro2Api, behind the Colorimeter
 * interface. OpenColoriMeter probes for the first device through the Pro3 API and falls back to
 * the Pro2 API. It records which API answered in DeviceType and opens the device. Later calls go
 * through private helpers that pick the API from DeviceType and pass the shared DevHandle.
 * CloseDevice releases the handle, while DeviceType keeps its last value.
 */
using System;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using System.Diagnostics.Tracing;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters
{
    using IntPtr = System.IntPtr;

    public class Xritei1ProColorimeter : Colorimeter
    {
        private const int Devicei1Pro2 = 2;
        private const int Devicei1Pro3 = 3;

        // i1Pro3 or i1Pro2
        private int DeviceType = Devicei1Pro3;

        /// <summary>
        /// IntPtr.Zero means no device. It is set on open, and cleared on open failure and on every
        /// CloseDevice that finds a handle.
        /// </summary>
        private IntPtr DevHandle = IntPtr.Zero;

        private readonly ILogger logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public Xritei1ProColorimeter()
        {
            logger = CalibrationLogger.Instance.Logger;
        }

        /// <summary>
        /// Open colorimeter device
        /// </summary>
        public override bool OpenColoriMeter()
        {
            // Find the device
            uint result = 0;
            DevHandle = NativeXritei1Pro3Api.GetFirstDevice(ref result);

            // A device counts as found only when the handle is non-zero and result is 0; if either
            // check fails, the Pro2 API is tried next.
            if (IntPtr.Zero == DevHandle || 0 != result)
            {
                logger.WriteLog(EventLevel.Informational, $"Could not find i1Pro3. Result = {result} {DevHandle}");
                DevHandle = NativeXritei1Pro2Api.GetFirstDevice(ref result);
                if (IntPtr.Zero == DevHandle || 0 != result)
                {
                    logger.WriteLog(EventLevel.Informational, $"Could not find i1Pro2. Result = {result} {DevHandle}");
                    DevHandle = IntPtr.Zero;
                    return false;
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "Found i1Pro2");
                    this.DeviceType = Devicei1Pro2;
                }
            }
            else
            {
                logger.WriteLog(EventLevel.Informational, "Found i1Pro3");
                this.DeviceType = Devicei1Pro3;
            }

            // Open the device
            result = DeviceOpen(DevHandle);
            if (0 != result)
            {
                DevHandle = IntPtr.Zero;
                logger.WriteLog(EventLevel.Error, $"DeviceOpen failed {result}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the count of colorimeter device
        /// </summary>
        /// <returns></returns>
        public override int GetDeviceCount()
        {
            uint err = 0;
            // Counts through NativeXritei1Pro3Api only; the Pro2 API is not queried. A non-zero
            // error code is logged as a warning, and the count is still returned.
            uint val = NativeXritei1Pro3Api.GetDeviceCount(ref err);
            if (0 != err)
            {
                logger.WriteLog(EventLevel.Warning, $"Xritei1ProColorimeter:GetDeviceCount Xritei1Pro3 device count API Error = {err} ");
            }

            return (int)val;
        }

        /// <summary>
        /// Close colorimeter device
        /// </summary>
        public override bool CloseDevice()
        {
            // With no handle, this returns true without any native call. A failed close still
            // clears the handle but returns false.
            if (IntPtr.Zero != DevHandle)
            {
                uint result = DeviceClose(DevHandle);
                if (0 != result)
                {
                    logger.WriteLog(EventLevel.Informational, $"Failed to close device. DeviceHandle = {DevHandle}");
                    DevHandle = IntPtr.Zero;
                    return false;
                }

                logger.WriteLog(EventLevel.Informational, $"Closed the device. DeviceHandle = {DevHandle}");
                DevHandle = IntPtr.Zero;

            }
            return true;
        }

        /// <summary>
        /// Measure current XYZ
        /// </summary>
        public override bool MeasureXYZ(ref XYZ meas)
        {
            uint result = 0;
            double x = 0;
            double y = 0;
            double z = 0;
            // There is no handle check, so after a close IntPtr.Zero goes to the native Measure
            // and its result code decides success. meas is updated only when that code is 0.
            result = this.Measure(DevHandle, ref x, ref y, ref z);
            if (0 != result)
            {
                logger.WriteLog(EventLevel.Error, $"Measure failed {result}");
                return false;
            }
            meas.X = x;
            meas.Y = y;
            meas.Z = z;
            return true;
        }

        /// <summary>
        /// Check if the button of colorimeter device is pressed
        /// </summary>
        /// <returns></returns>
        public bool IsButtonPressed()
        {
            // Returns the native button check for the current DeviceType directly, with no handle
            // check.
            return this.CheckButtonStatus(DevHandle);
        }

        /// <summary>
        /// Do colorimeter device calibration
        /// </summary>
        public bool Calibrate()
        {
            // A result of 0 means success. The code is logged on every call, and logged again as
            // an error when it is non-zero.
            uint result = this.DeviceCalibrate(DevHandle);
            logger.WriteLog(EventLevel.Informational, $"DeviceCalibrate completed. Result={result}");
            if (0 != result)
            {
                logger.WriteLog(EventLevel.Error, $"DeviceCalibrate failed {result}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each helper below sends its call to the Pro2 API when DeviceType is Devicei1Pro2, and to
        /// the Pro3 API for any other value.
        /// </summary>
        private uint DeviceOpen(IntPtr handle)
        {
            if (this.DeviceType == Devicei1Pro2)
            {
                return NativeXritei1Pro2Api.DeviceOpen(handle);
            }
            else
            {
                return NativeXritei1Pro3Api.DeviceOpen(handle);
            }
        }

        private uint DeviceClose(IntPtr handle)
        {
            if (this.DeviceType == Devicei1Pro2)
            {
                return NativeXritei1Pro2Api.DeviceClose(handle);
            }
            else
            {
                return NativeXritei1Pro3Api.DeviceClose(handle);
            }
        }

        private uint Measure(IntPtr handle, ref double x, ref double y, ref double z)
        {
            if (this.DeviceType == Devicei1Pro2)
            {
                return NativeXritei1Pro2Api.Measure(handle, ref x, ref y, ref z);
            }
            else
            {
                return NativeXritei1Pro3Api.Measure(handle, ref x, ref y, ref z);
            }
        }

        private bool CheckButtonStatus(IntPtr handle)
        {
            if (this.DeviceType == Devicei1Pro2)
            {
                return NativeXritei1Pro2Api.CheckButtonStatus(handle);
            }
            else
            {
                return NativeXritei1Pro3Api.CheckButtonStatus(handle);
            }
        }

        private uint DeviceCalibrate(IntPtr handle)
        {
            if (this.DeviceType == Devicei1Pro2)
            {
                return NativeXritei1Pro2Api.DeviceCalibrate(handle);
            }
            else
            {
                return NativeXritei1Pro3Api.DeviceCalibrate(handle);
            }
        }
    }
}
