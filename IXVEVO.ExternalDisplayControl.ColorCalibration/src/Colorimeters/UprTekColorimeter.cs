namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;

using System;
using System.Diagnostics.Tracing;
using System.Text;
using System.Threading;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

/// <summary>
/// UPRtek colorimeter device.
/// </summary>
public class UprTekColorimeter : Colorimeter
{
    /// <summary>
    /// Data item ids passed to MkGetData for the XYZ values.
    /// </summary>
    private const int DataCieX = 3;
    private const int DataCieY = 4;
    private const int DataCieZ = 5;
    private const int InvalidId = -1;

    private const ushort LightModeFrequency = 60;
    private const int StringSize = 20;
    private const float PreScanLevel = 0.3f;
    private const ushort ExposureTimeMs = 300;
    /// <summary>
    /// 5,000,000 microseconds is a 5 s maximum exposure.
    /// </summary>
    private const uint ExposureTimeMicrosec = 5000000;
    private const ushort AutoExposure = 1;

    private const int CreateMonitorTask = 1;
    private const int MonitorTaskPeriodMs = 300;
    private const int ApiDelayTimeMs = 100;
    private const int AutoExpLevelValue = 20000;

    private const int DATA_CLR_BASE = 0;
    private const int DATA_CIE1931_x = 1;
    private const int DATA_CIE1931_y = 2;
    private const int DATA_LUX = 0x0101;

    private bool IsInited;
    private int Id;

    private readonly ILogger? logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="UprTekColorimeter"/> class.
    /// </summary>
    public UprTekColorimeter()
    {
        this.IsInited = false;
        this.Id = InvalidId;

        this.logger = CalibrationLogger.Instance.Logger;
    }

    /// <summary>
    /// Open the colorimeter.
    /// </summary>
    /// <returns>returns true if colorimeter is open</returns>
    public override bool OpenColoriMeter()
    {
        try
        {
            // Reset first so a failed open leaves Id invalid and MeasureXYZ refuses to run.
            this.Id = InvalidId;

            // First DLL need to be initialized.
            if (NativeUprTekApi.MkInit(CreateMonitorTask, MonitorTaskPeriodMs) == false)
            {
                this.logger?.WriteLog(EventLevel.Error, "MkInit() failed");
                this.IsInited = false;
                return false;
            }

            // Need 100 ms delay according to documentation.
            Thread.Sleep(ApiDelayTimeMs);

            // Find a Colorimeter device.
            if (NativeUprTekApi.MkGetDeviceCnt() == 0)
            {
                this.logger?.WriteLog(EventLevel.Error, $"MkGetDeviceCnt() failed");
                this.IsInited = false;
                return false;
            }

            // Start searching for colorimeter device
            StringBuilder serialNumber = new StringBuilder(StringSize);
            if (NativeUprTekApi.MkFindFirst(serialNumber) == false)
            {
                this.logger?.WriteLog(EventLevel.Error, $"MkFindFirst() failed");
                this.IsInited = false;
                return false;
            }

            Thread.Sleep(ApiDelayTimeMs);

            // Find and open the devices, load a default matrixAL for the colorimeter
            this.Id = NativeUprTekApi.MkOpenSpDev(serialNumber);

            if (this.Id < 0)
            {
                this.logger?.WriteLog(EventLevel.Error, $"MkOpenSpDev() failed {this.Id}");
                // The device enumerator is closed on this failure path and after a successful
                // open.
                NativeUprTekApi.MkFindClose();
                this.IsInited = false;
                return false;
            }

            // Now the device has been sucessfuly initialized

            // Set measurement parameters.
            NativeUprTekApi.MkMsrSetMaxExpTime(this.Id, ExposureTimeMicrosec);
            // The dark frame is taken after the exposure limit is set and before the exposure mode
            // is chosen.
            NativeUprTekApi.mk_senr_Msr_Dark(this.Id);             // Measurement of dark frame

            // Exposure modes I am using stable integration mode
            NativeUprTekApi.MkMsrSetExpMode(this.Id, 0); // deviceID, measurement model, synchronous frequency

            NativeUprTekApi.mk_Msr_SetLightMode(this.Id, 1, LightModeFrequency);

            // Set to disable the dark field correction
            NativeUprTekApi.MkMsrAutoDarkCtrl(this.Id, 0);

            // Sets the PreScan parameters of the current measurement mode
            NativeUprTekApi.mk_Msr_SetLightMode_PreScanPara(this.Id, 1, PreScanLevel);

            // Set the adaptive field exposure parameters
            NativeUprTekApi.mk_Msr_SetAutoExpLevel(this.Id, AutoExposure, AutoExpLevelValue);

            // Close the enumerator
            NativeUprTekApi.MkFindClose();
            this.IsInited = true;
            return true;
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// Gets the number of connected UPR-100 devices.
    /// </summary>
    /// <returns>Number of connected devices</returns>
    public override int GetDeviceCount()
    {
        // This calls MkInit again, including when the device is already open.
        var ret = NativeUprTekApi.MkInit(CreateMonitorTask, MonitorTaskPeriodMs);

        if (ret == true)
        {
            return NativeUprTekApi.MkGetDeviceCnt();
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Closes the colorimeter if open. Reset Id to InvalidId(-1).
    /// </summary>
    /// <returns>Returns true</returns>
    public override bool CloseDevice()
    {
        this.logger?.WriteLog(EventLevel.Error, "UprTekColorimeter::CloseDevice - Entering CloseDevice");
        if (this.Id >= 0)
        {
            NativeUprTekApi.MkCloseSpDev(this.Id);
            this.Id = InvalidId;
        }

        // Only the flag is cleared here; the library itself is not shut down.
        if (this.IsInited)
        {
            this.IsInited = false;
        }

        this.logger?.WriteLog(EventLevel.Error, "UprTekColorimeter::CloseDevice - Leaving CloseDevice");
        return true;
    }

    /// <summary>
    /// This method measure the Lvxy for the colorimeter.
    /// </summary>
    /// <param name="meas">meas to apply LvXy values</param>
    /// <returns>returns true if colorimeter measure LvXy successfully, </returns>
    public override bool MeasureLvxy(ref Lvxy meas)
    {
        float data = 0;

        // Capture and reads use the opened Id; a failed capture returns false.
        if (!NativeUprTekApi.mk_senr_Msr_Capture(this.Id, 1, ExposureTimeMicrosec))
        {
            this.logger?.WriteLog(EventLevel.Error, "mk_senr_Msr_Capture() failed");
            return false;
        }

        NativeUprTekApi.MkGetData(this.Id, DATA_LUX, ref data);
        meas.Lv = data;

        // The same float is reused, so a read that writes nothing keeps the previous value.
        NativeUprTekApi.MkGetData(this.Id, DATA_CIE1931_x, ref data);
        meas.x = data;

        NativeUprTekApi.MkGetData(this.Id, DATA_CIE1931_y, ref data);
        meas.y = data;
        return true;
    }

    /// <summary>
    /// This method measure the XYZ for the colorimeter.
    /// </summary>
    /// <param name="meas">meas to apply XYZ deivce X, Y, Z val</param>
    /// <returns>returns true if colorimeter measure XYZ successfully, </returns>
    public override bool MeasureXYZ(ref XYZ meas)
    {
        // Requires a successful OpenColoriMeter; after CloseDevice both conditions fail.
        if ((this.Id < 0) || (this.IsInited == false))
        {
            this.logger?.WriteLog(EventLevel.Error, "MeasureXYZ() not initiated");
            return false;
        }

        ushort triggerMode = 1; // software mode

        // The third argument is ExposureTimeMs (300), not the 5 s maximum exposure used when
        // opening.
        if (NativeUprTekApi.mk_senr_Msr_Capture(this.Id, triggerMode, ExposureTimeMs))
        {
            float data = 0;

            NativeUprTekApi.MkGetData(this.Id, DataCieX, ref data);
            meas.X = data;

            NativeUprTekApi.MkGetData(this.Id, DataCieY, ref data);
            meas.Y = data;

            NativeUprTekApi.MkGetData(this.Id, DataCieZ, ref data);
            meas.Z = data;

            return true;
        }

        this.logger?.WriteLog(EventLevel.Error, "MkMsrCapture() failed");
        return false;
    }
}
