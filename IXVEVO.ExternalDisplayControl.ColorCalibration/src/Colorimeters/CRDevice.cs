namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Colorimeters;

using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO.Ports;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;

internal class CRDevice : Colorimeter
{
    /// <summary>
    /// Serial settings are 9600 baud, 8 data bits, one stop bit, and must match the instrument.
    /// </summary>
    private readonly int baudRate = 9600;
    private readonly int dataBits = 8;
    /// <summary>
    /// SerialPort.ReadTimeout is in milliseconds, so a blocking read gives up after 2 ms; the code
    /// relies on ReadExisting plus sleeps instead.
    /// </summary>
    private readonly int readTimeout = 2;
    private readonly StopBits stopBits = StopBits.One;
    private SerialPort? serialPort;
    private readonly ILogger? logger;
    /// <summary>
    /// Pause in milliseconds between writing a command and reading its reply.
    /// </summary>
    private const int crSleep = 200;

    public ColoriMeterTypes ColoriMeterType { get; set; }

    public CRDevice()
    {
        this.logger = CalibrationLogger.Instance.Logger;
    }

    /// <summary>
    /// This method defines get the number of connected UPRdevice.
    /// </summary>
    /// <returns>a list of serial port connected devices</returns>
    public override int GetDeviceCount()
    {
        try
        {
            // The WMI LIKE pattern matches any serial port whose PNP id carries this vendor and
            // product pair.
            string vid = "2799", pid = "0002";
            string wmiQuery = $"SELECT * FROM Win32_SerialPort WHERE PNPDeviceID LIKE '%VID_{vid}&PID_{pid}%'";
            ManagementObjectSearcher deviceSearcher = new ManagementObjectSearcher(wmiQuery);

            // The count comes from a WMI query; a query error is logged and reported as zero
            // devices.
            return deviceSearcher.Get().Count;
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
            return 0;
        }
    }

    /// <summary>
    /// This method defines open the colorimeter with given parameters.
    /// It tries to open serial port with calences hundred colorimeter protocol.
    /// </summary>
    /// <returns>returns true if colorimeter is open</returns>
    public override bool OpenColoriMeter(string name)
    {
        try
        {
            this.serialPort = new SerialPort()
            {
                PortName = name,
                BaudRate = this.baudRate,
                DataBits = this.dataBits,
                ReadTimeout = this.readTimeout,
                StopBits = this.stopBits
            };

            // Open throws if the port name is wrong or the port is busy; that lands in the catch
            // and returns false.
            this.serialPort.Open();

            if (this.serialPort.IsOpen == false)
            {
                this.logger?.WriteLog(EventLevel.Error, "CRHundred: OpenColoriMeter: Serial port open failed");
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
            return false;
        }
    }
    /// <summary>
    /// Setting the sync frequency to manual based on the frequecy.
    /// </summary>
    /// <returns></returns>
    public bool SetupCrDevice()
    {

        // The sync frequency is read first so the same value can be written back after switching
        // to manual mode.
        string readSyncFrequencyCommand = this.SendCommand("RM SyncFreq");
        // Expects a reply such as "RM SyncFreq:60.00 Hz"; a frequency without a decimal point does
        // not match and setup fails.
        string regexPattern = @"RM SyncFreq:(\d+\.\d+)\sHz";
        Match match = Regex.Match(readSyncFrequencyCommand, regexPattern);
        double frequency;
        // Parsing with the invariant culture keeps "60.00" from being read as 6000 under a
        // comma-decimal locale.
        if (match.Success && double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out frequency))
        {
            this.logger?.WriteLog(EventLevel.Informational, $"CRHundred: SetupCrDevice: frequency {frequency}");
            // Manual mode is set before writing the frequency, and its result is not checked; a
            // failed mode change still leads to true.
            this.SetSyncMode(SyncMode.Manual);
            // Invariant formatting writes the frequency with a dot decimal whatever the machine
            // culture.
            readSyncFrequencyCommand = this.SendCommand(FormattableString.Invariant($"SM SyncFreq {frequency}"));
        }
        else
        {
            this.logger?.WriteLog(EventLevel.Error, "CRHundred: SetupCrDevice: Read Sync Frequency Failed: " + readSyncFrequencyCommand); ;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets the input Syncmodeto Manual.
    /// if Syncmode is manual then frequcny will be tha range of  40 to 90.
    /// </summary>
    /// <param name="syncMode"></param>
    /// <returns></returns>
    public bool SetSyncMode(SyncMode syncMode)
    {

        // The enum's numeric value is sent, so its members must match the instrument's mode
        // numbers.
        string response = this.SendCommand($"SM SyncMode {(int)syncMode}");

        // Ensure the command was executed successfully (instrument sends "OK" after successful execution)
        if (string.IsNullOrEmpty(response) || !response.Contains("OK"))
        {
            this.logger?.WriteLog(EventLevel.Error, "CRHundred: SetSyncMode: Set Sync Mode Failed: " + response);
            return false;
        }

        // Retrieve the sync mode from the instrument.
        response = this.SendCommand("RS SyncMode");
        this.logger?.WriteLog(EventLevel.Informational, "CRHundred: SetSyncMode: Sync Mode : " + response);

        return true;
    }

    /// <summary>
    /// Set speed for CR250
    /// Read Speed to confirm it: "Speed:3"
    /// SM Speed X, set speed factor / measurement time to 1 by default, use a higher value to increase the accuracy of X and Y.
    /// Y colorimeters only
    /// (0=fast measurement followed by calculation times, 1=X1 (default), 2=X2, 3=X4, 4=X8, 5=X16, 6=X32, 7=long measurement followed by calculation times)
    /// </summary>
    /// <returns></returns>
    public bool SetupCr250()
    {
        // Per the summary, speed 3 maps to the X4 measurement time.
        string speedResult = this.SendCommand("SM Speed 3");
        // Ensure the command was executed successfully (instrument sends "OK" after successful execution)
        if (string.IsNullOrEmpty(speedResult) || !speedResult.Contains("OK"))
        {
            this.logger?.WriteLog(EventLevel.Error, $"CR250: SetSpeedFailed: {speedResult}");
            return false;
        }

        // Read and retrieve the measurement speed mode from the instrument.
        string speedMode = this.SendCommand("RS Speed");
        if (string.IsNullOrEmpty(speedMode) && !speedMode.Contains("OK"))
        {
            this.logger?.WriteLog(EventLevel.Informational, $"current CR250 speed: currentSpeed: {speedResult}"); ;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends a command to the instrument and waits for its response.
    /// </summary>
    /// <param name="readCommand">Command to send, without line ending</param>
    /// <returns>Response of the instrument, empty string if none was received</returns>
    private string SendCommand(string readCommand)
    {
        // Stays empty when no bytes arrive or when the write or read throws, so callers see empty
        // for both a silent device and an error.
        string response = string.Empty;
        try
        {
            this.serialPort?.Write(readCommand + "\r\n");
            // Up to 11 polls of 200 ms each, about 2.2 s in all, stopping at the first non-empty
            // read; a reply split across reads is returned only in part.
            for (int attempt = 1; attempt < 12; attempt++)
            {
                Thread.Sleep(crSleep);
                response = this.serialPort?.ReadExisting() ?? string.Empty;
                if (!string.IsNullOrEmpty(response))
                {
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
        }

        return response;
    }

    /// <summary>
    /// Gets the profile/channel name to id mapping. For setting up values using SetProfile method
    /// </summary>
    /// <returns>Dictionary containing the mapped profile name and ids values ex 8, "BenQ_SW270C"</returns>
    public override Dictionary<string, string> ReadProfiles()
    {
        var readCommand = "RC MatrixCalib\r\n";
        string dataString = string.Empty;

        Dictionary<string, string> cmYDictionary = new();

        try
        {
            this.serialPort?.Write(readCommand);
            Thread.Sleep(crSleep);
            dataString = this.serialPort?.ReadExisting() ?? string.Empty;

            if (string.IsNullOrEmpty(dataString))
            {
                this.logger?.WriteLog(EventLevel.Error, "CRHundred: ReadProfiles: command Failed");
                return cmYDictionary;
            }

            // The first line of the reply is skipped as a header; each later line is expected as
            // "id,name".
            var toSplit = dataString.Split('\n');
            this.logger?.WriteLog(EventLevel.Informational, $"CRHundred: ReadProfiles: Profiles ");

            for (int i = 1; i < toSplit.Length; i++)
            {
                if (false == string.IsNullOrEmpty(toSplit[i]))
                {
                    var splt = toSplit[i].Split(',');
                    // A line without a comma throws IndexOutOfRange, and a repeated id throws on
                    // Add; both end the loop, leaving the entries read so far.
                    this.logger?.WriteLog(EventLevel.Informational, $"id: {splt[0]} name: {splt[1]}");
                    cmYDictionary.Add(splt[0], splt[1]);
                }
            }
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
        }

        return cmYDictionary;
    }

    /// <summary>
    /// Sets the current measurement to specified profile/channel. Channel ids can be determined using ReadProfiles method
    /// </summary>
    /// <param name="profId">Specifies the profile id</param>
    /// <returns>true if set was successful, false otherwise</returns>
    public override bool SetProfile(string profId)
    {
        // User calibration mode is enabled before the matrix is selected; the matrix choice
        // depends on that mode.
        var setCommand = "SM UserCalibMode 1\r\n";
        string dataString = string.Empty;
        try
        {
#pragma warning disable CA1416 // Validate platform compatibility
            this.serialPort?.Write(setCommand);
#pragma warning restore CA1416 // Validate platform compatibility
            Thread.Sleep(crSleep);
            dataString = this.serialPort?.ReadExisting() ?? string.Empty;
            this.logger?.WriteLog(EventLevel.Informational, $"CRHundred:SetProfile {setCommand} : {dataString}");

            // Any non-empty reply counts as success; the reply text is only logged.
            if (string.IsNullOrEmpty(dataString))
            {
                this.logger?.WriteLog(EventLevel.Warning, "CRHundred:SetProfile: Enable matrix failed!");
                return false;
            }

            string cmd = $"SM Matrix {profId}\r\n";
            this.serialPort?.Write(cmd);
            Thread.Sleep(crSleep);
            dataString = this.serialPort?.ReadExisting() ?? string.Empty;
            this.logger?.WriteLog(EventLevel.Informational, $"CRHundred:SetProfile {cmd} : {dataString}");

            if (string.IsNullOrEmpty(dataString))
            {
                this.logger?.WriteLog(EventLevel.Warning, "CRHundred:SetProfile failed!");
                return false;
            }
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
            return false;
        }
        return true;
    }

    /// <summary>
    /// This method defines measure the XYZ for the colorimeter.
    /// </summary>
    /// <param name="meas">meas to apply XYZ deivce X, Y, Z val</param>
    /// <returns>return true if measurement was successful, false otherwise.</returns>
    public override bool MeasureXYZ(ref XYZ meas)
    {
        // Measurement is two steps: trigger with M, then read the result with RM XYZ.
        string triggerMeasurement = "M\r\n"; ;
        string readXyCommand = "RM XYZ\r\n";
        #region CR90 trigger measurement

        int retry = 15;
        int delay = crSleep;
        string dataString = string.Empty;
        try
        {
            this.serialPort?.Write(triggerMeasurement);

            // Back-off polling: waits start at 200 ms and grow by 1.5 each time (200, 300, 450,
            // 675, ...), allowing long integrations before giving up after 15 tries.
            for (int i = 0; i < retry; ++i)
            {
                Thread.Sleep(delay);
                delay = (int)(delay * 1.5);
                dataString = this.serialPort?.ReadExisting() ?? string.Empty;
                if (!string.IsNullOrEmpty(dataString))
                {
                    break;
                }
            }

            if (string.IsNullOrEmpty(dataString))
            {
                this.logger?.WriteLog(EventLevel.Error, "CRHundred: MeasureXyz: Measure command Failed");
                return false;
            }

            #endregion

            #region CR90 read xy value
            this.serialPort?.Write(readXyCommand);
            Thread.Sleep(crSleep);
            string xyz = this.serialPort?.ReadExisting() ?? string.Empty;

            // Each value must be in mantissa-exponent form such as "1.234e+01"; plain decimals or
            // signed numbers do not match.
            string regxPattern = @"RM XYZ:(\d+\.\d+e[+-]\d+),(\d+\.\d+e[+-]\d+),(\d+\.\d+e[+-]\d+)";

            Match match = Regex.Match(xyz, regxPattern);

            if (match.Success)
            {
                meas.X = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                meas.Y = double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                meas.Z = double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
                return true;
            }
            else
            {
                this.logger?.WriteLog(EventLevel.Error, "CRHundred: MeasureXyz: readXyCommand command Failed");
                return false;
            }

            #endregion
        }
        catch (Exception e)
        {
            this.logger?.LogException(e);
            return false;
        }
    }



    /// <summary>
    /// Reads model name from CR-100
    /// </summary>
    /// <returns>Model name string if read was successful, empty string otherwise</returns>
    public override string ReadModel()
    {
        var readCommand = "RC Model\r\n";
        string dataString = string.Empty;
        try
        {
            this.serialPort?.Write(readCommand);
            Thread.Sleep(crSleep);
            dataString = this.serialPort?.ReadExisting() ?? string.Empty;

            if (string.IsNullOrEmpty(dataString))
            {
                this.logger?.WriteLog(EventLevel.Error, "CRHundred: ReadModel: command Failed");
                return dataString;
            }

            this.logger?.WriteLog(EventLevel.Informational, $"CRHundred: ReadModel: Model {dataString} ");

            return dataString;
        }
        catch (Exception ex)
        {
            this.logger?.LogException(ex);
        }

        return dataString;
    }

    /// <summary>
    /// Closes the colorimeter if open
    /// </summary>
    /// <returns>returns true</returns>
    public override bool CloseDevice()
    {
        // Safe to call when never opened or already closed; always returns true.
        if (this.serialPort is not null && this.serialPort.IsOpen == true)
        {
            this.serialPort.Close();
        }

        return true;
    }
}
