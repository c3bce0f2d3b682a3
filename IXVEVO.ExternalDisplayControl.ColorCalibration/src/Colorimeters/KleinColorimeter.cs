namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;

using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor;

public class KleinColorimeter : Colorimeter
{
    /// <summary>
    /// Calibration file ids chosen at open time by monitor model; any model other than Z25xs gets
    /// the Z27xs id.
    /// </summary>
    private const int ChannelZ25xs = 20;
    private const int ChannelZ27xs = 21;
    private IntPtr DevHandle;
    private readonly ILogger? logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="KleinColorimeter"/> class.
    /// </summary>
    public KleinColorimeter()
    {
        this.DevHandle = System.IntPtr.Zero;
        this.logger = CalibrationLogger.Instance.Logger;
    }

    /// <summary>
    /// This method defines open the colorimeter.
    /// </summary>
    /// <param name="port">port of colorimeter device to be connected to</param>
    /// <returns>returns true if colorimeter is open</returns>
    public override bool OpenColoriMeter(int port, MonitorModel model)
    {
        // A native device handle is created on each open; it is freed only by CloseDevice, so
        // reopening without closing leaves the earlier handle behind.
        this.DevHandle = NativeKleinApi.CreateDevice();

        if (System.IntPtr.Zero == this.DevHandle)
        {
            this.logger?.WriteLog(EventLevel.Error, "CreateDevice() failed");
            return false;
        }

        bool isOpened = NativeKleinApi.Connect(this.DevHandle, port);

        if (!isOpened)
        {
            this.logger?.WriteLog(EventLevel.Error, $"Connect() {port} failed");
            return false;
        }

        isOpened = NativeKleinApi.IsPortOpen(this.DevHandle);

        if (!isOpened)
        {
            this.logger?.WriteLog(EventLevel.Error, "IsPortOpen() failed");
            return false;
        }

        if (model == MonitorModel.Z25xs)
        {
            // The return value of SetCalFileId is not checked, so a bad id still reports the
            // device as open.
            NativeKleinApi.SetCalFileId(this.DevHandle, ChannelZ25xs);
        }
        else
        {
            NativeKleinApi.SetCalFileId(this.DevHandle, ChannelZ27xs);
        }

        return isOpened;
    }

    /// <summary>
    /// This method defines get the number of connected KleinColorimeter devices.
    /// </summary>
    /// <returns>the number of USB devices connected to the system, -1 on failure</returns>
    public override int GetDeviceCount()
    {
        try
        {
            // Matches USB entities with this vendor and product pair through WMI; the result is -1
            // on a query error, unlike the other drivers, which use 0.
            string VendorId = "0403", PId = "6001";
            string query = $"SELECT * FROM Win32_PnPEntity WHERE PNPDeviceID LIKE '%VID_{VendorId}&PID_{PId}%' AND PNPClass='USB'";
            using (ManagementObjectSearcher dev = new ManagementObjectSearcher(query))
            {
                return dev.Get().Cast<ManagementObject>().Count();
            }
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
            return -1;
        }
    }

    /// <summary>
    /// This method measure the XYZ for the colorimeter.
    /// </summary>
    /// <param name="meas">meas to apply XYZ deivce X, Y, Z val</param>
    /// <returns>returns true if colorimeter measure XYZ successfully, </returns>
    public override bool MeasureXYZ(ref XYZ meas)
    {
        if (false == NativeKleinApi.IsPortOpen(this.DevHandle))
        {
            this.logger?.WriteLog(EventLevel.Error, "MeasureXYZ IsPortOpen() failed");
            return false;
        }

        int avg = 1; // default Avg
        double x = 0, y = 0, z = 0;

        // A non-zero return means failure, and no measurement is reported.
        if (NativeKleinApi.Measure(this.DevHandle, avg, ref x, ref y, ref z) != 0)
        {
            this.logger?.WriteLog(EventLevel.Error, "Measure() failed");
            return false;
        }

        meas.X = x;
        meas.Y = y;
        meas.Z = z;

        return true;
    }

    /// <summary>
    /// This method defines read the channel for the Klein colorimeter.
    /// </summary>
    /// <returns>returns the channel ids mapped to their names</returns>
    public override Dictionary<int, string> ReadChannels()
    {
        nint plist;
        int n;
        Dictionary<int, string> calibDictionary = new ();

        // A non-zero return means failure, and an empty dictionary is returned.
        if (NativeKleinApi.GetCalFileList(this.DevHandle, out plist, out n) != 0)
        {
            this.logger?.WriteLog(EventLevel.Error, "GetCalFileList() failed");
            return calibDictionary;
        }

        for (int i = 0; i < n; i++)
        {
            // The list is an array of pointers to ANSI strings, read one pointer width at a time.
            IntPtr ptr = Marshal.ReadIntPtr(plist, (i * IntPtr.Size));

            // Each entry is expected as "id: name"; an entry without a colon throws
            // IndexOutOfRange.
            string[] splits = Marshal.PtrToStringAnsi(ptr)!.Split(':');

            string value = splits[1].Trim();
            // Slots named Blank are empty and left out; entries whose id does not parse as int are
            // also skipped.
            if (false == string.Equals("Blank", value))
            {
                if (int.TryParse(splits[0], out int key))
                {
                    calibDictionary.Add(key, value);
                }
            }
        }

        // The native list is freed only on the success path, after all strings are copied into
        // managed memory.
        NativeKleinApi.FreeCalFileList(plist, n);

        return calibDictionary;
    }

    /// <summary>
    /// This method defines set to make currentChannel value to colorimeter.
    /// </summary>
    /// <param name="channelId">is parameter.</param>
    public override void SetChannel(int channelId)
    {
        NativeKleinApi.SetCalFileId(this.DevHandle, channelId);
    }

    /// <summary>
    /// This method defines get currentChannel value from colorimeter.
    /// </summary>
    /// <returns>returns int value of get currentChannel.</returns>
    public override int GetCurrentChannel()
    {
        return NativeKleinApi.GetCalFileId(this.DevHandle);
    }

    /// <summary>
    /// This method defines all device free and close the colorimeter.
    /// </summary>
    /// <returns>returns true if colorimeter closed Successfully</returns>
    public override bool CloseDevice()
    {
        this.logger?.WriteLog(EventLevel.Error, $"KleinColorimeter::CloseDevice - Entering CloseDevice. Device handle = {this.DevHandle}");
        if (System.IntPtr.Zero != this.DevHandle)
        {
            // The port is closed before the handle is deleted, and the handle is zeroed so a
            // second call does nothing.
            NativeKleinApi.ClosePort(this.DevHandle);
            NativeKleinApi.DeleteDevice(this.DevHandle);
            this.DevHandle = System.IntPtr.Zero;
            this.logger?.WriteLog(EventLevel.Error, "Device closed");
        }

        this.logger?.WriteLog(EventLevel.Error, "KleinColorimeter::CloseDevice - Leaving CloseDevice");
        return true;
    }
}
