/*
 * Drives an external display for color calibration through a local TCP service. Each public
 * operation builds a semicolon-separated "CMD=<number>;key=value" string, sends it over the one
 * socket opened in the constructor, and loads the reply into a shared parser. The caller's method
 * then reads STATUS, RES or a named value back from that parser. Open must succeed before the
 * model is queried, and the model and luminance limits stay cached in fields between calls. After
 * Close or Dispose releases the socket, later commands only log the resulting exception, and the
 * members at the end of the class throw NotSupportedException.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces;
using IXVEVO.Simone;
using Command = IXVEVO.Simone.GLHubServiceCommand;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;


// CalibMonitor , assigned for communication to External Display

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Monitor
{
    /// <summary>
    /// One instance owns one connection and one parser, so its commands run strictly one after
    /// another. Callers read cached state such as the model or luminance limits only after the
    /// command that fills it has run.
    /// </summary>
    public class CalibMonitor : ICalibrationHandler, IHDRCalibrationHandler, IDisposable
    {
        /// <summary>
        /// Response buffer size unit, as per 1k LUT
        /// </summary>
        public const int DataSize = 1024;
        /// <summary>
        /// The receive buffer holds 1024 * 1024 * 16 = 16,777,216 bytes. Every command reuses it,
        /// and a reply is read only from index 0 up to the byte count returned by the last Receive.
        /// </summary>
        private readonly byte[] response_ = new byte[DataSize * DataSize * 16];
        /// <summary>
        /// Shared by every command. CommandHelper overwrites its contents on each exchange, so
        /// values must be read from it before the next command is sent.
        /// </summary>
        private readonly DataParser parser_ = new DataParser();
        private ILogger logger;
        /// <summary>
        /// Set only by a successful Open and cleared by Close. Close sends the device-side close
        /// command only while this flag is set.
        /// </summary>
        private bool IsOpened = false;
        /// <summary>
        /// Starts as ModelUnknown after a successful connect and is changed only by SetModel, which
        /// runs after Open succeeds.
        /// </summary>
        private MonitorModel Model;
        /// <summary>
        /// These start at 0 and 255 after a successful connect and are replaced by
        /// GetLuminanceRange. SetMaxBrightness sends whatever MaxLuminance holds at the time of the
        /// call.
        /// </summary>
        private ushort MinLuminance, MaxLuminance;
        private Socket socket_;
        /// <summary>
        /// A color space name is sent as exactly this many characters. Shorter names are padded and
        /// longer names are cut before sending.
        /// </summary>
        private const int CsNameWriteLength = 22;
        /// <summary>
        /// The byte is written into the command text in decimal, so a pre-LUT upload carries
        /// "type=50" and a post-LUT upload carries "type=48".
        /// </summary>
        private const byte TypePreLut = 0x32, TypePostLut = 0x30;
        /// <summary>
        /// The number of leading characters of the reported model string that SetModel compares
        /// against the known names.
        /// </summary>
        private const int ModelNameLength = 8;
        private const string ModelNameZ25xs = "IXVEVO Z25xs";
        private const string ModelNameZ27xs = "IXVEVO Z27xs";

        /// <summary>
        /// Initializes CalibMonitor instance.
        /// Throws ArgumentException
        /// </summary>
        public CalibMonitor()
        {
            // Any exception during setup is logged rather than thrown, so a constructed instance
            // may have no connected socket. In that case its commands fail through CommandHelper's
            // exception handling.
            try
            {
                logger = CalibrationLogger.Instance.Logger;
                // Culture and the default model and luminance values are set only when the TCP
                // connect succeeds. A failed connect leaves the fields at their declared defaults
                // and logs an error.
                if (Connect())
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.Name);
                    Model = MonitorModel.ModelUnknown;
                    MinLuminance = 0;
                    MaxLuminance = 255;
                }
                else
                {
                    logger.WriteLog(EventLevel.Error, "Unable to create CalibMonitor instance!");
                }
            }
            catch (ArgumentNullException)
            {
                logger.WriteLog(EventLevel.Informational, "Unable to create Monitor");
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Opens a particular monitor based on serial number
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public Status Open(string serialNumber)
        {
            // The serial number is inserted into the command text unchanged. Text containing ';'
            // or '=' would therefore add extra fields to the command string.
            CommandHelper($"CMD={(int)Command.Open};serialNumber={serialNumber}");
            Status res = GetResult();
            // Model detection sends a second command on the same socket. It runs only after a
            // successful open, so a failed Open leaves both IsOpened and Model unchanged.
            if (res == Status.Success)
            {
                IsOpened = true;
                SetModel();
            }
            return res;
        }

        /// <summary>
        /// Closes current monitor instance
        /// </summary>
        public void Close()
        {
            logger.WriteLog(EventLevel.Informational, "CalibMonitor Closing");
            // The close command goes out only if Open succeeded, but the socket is released in
            // every case. The instance cannot send further commands after Close.
            if (IsOpened)
            {
                CommandHelper($"CMD={(int)Command.Close}");
                IsOpened = false;
            }
            Disconnect();
        }

        /// <summary>
        /// Returns monitor model
        /// </summary>
        /// <returns></returns>
        public MonitorModel GetModel()
        {
            return Model;
        }

        /// <summary>
        /// Gets minimum and maximum luminance from monitor
        /// </summary>
        public void GetLuminanceRange()
        {
            // The reply is expected to carry MIN and MAX. If the exchange fails, both fall back to
            // 0, and a later SetMaxBrightness then sends luminance 0.
            CommandHelper($"CMD={(int)Command.GetLuminanceRange}");
            MinLuminance = (ushort)parser_.GetValue(key: "MIN", 0);
            MaxLuminance = (ushort)parser_.GetValue(key: "MAX", 0);
        }

        /// <summary>
        /// Returns latest minimum luminance
        /// </summary>
        /// <returns></returns>
        public ushort GetMinLuminance()
        {
            return MinLuminance;
        }

        /// <summary>
        /// Returns latest maximum luminance
        /// </summary>
        /// <returns></returns>
        public ushort GetMaxLuminance()
        {
            return MaxLuminance;
        }

        /// <summary>
        /// Gets number of presets
        /// </summary>
        /// <param name="presetCount"></param>
        /// <returns></returns>
        public Status GetPresetCount(ref int presetCount)
        {
            CommandHelper($"CMD={(int)Command.GetPresetCount}");
            presetCount = parser_.GetValue(key: "COUNT", 0);
            // Only counts from 4 through 7 are accepted, yet the ref value is written before the
            // check. For example, a reply with COUNT=3 leaves presetCount at 3 and returns
            // Failure, and a failed exchange leaves it at 0.
            if (presetCount < 4 || presetCount > 7)
            {
                return Status.Failure;
            }
            return Status.Success;
        }

        #region Color Call bundle Functions

        /// <summary>
        /// Gets Panel Luminance
        /// </summary>
        /// <returns></returns>
        public int GetPanelLuminance()
        {
            // No status is checked here, so a failed exchange cannot be told apart from a panel
            // luminance of 0.
            CommandHelper($"CMD={(int)Command.GetPanelLuminance}");
            return parser_.GetValue(key: "PANELLUMINANCE", 0);
        }

        /// <summary>
        /// Sets Panel Luminance
        /// </summary>
        /// <param name="luminance"></param>
        /// <returns></returns>
        public Status SetPanelLuminance(ushort luminance)
        {
            CommandHelper($"CMD={(int)Command.SetPanelLuminance};luminance={luminance}");
            return GetResult();
        }

        /// <summary>
        /// Returns Calibrated Luminance
        /// </summary>
        /// <returns></returns>
        public int GetCalibratedLuminance()
        {
            // As with panel luminance, a return of 0 may mean a failed exchange rather than a real
            // reading.
            CommandHelper($"CMD={(int)Command.GetCalibratedLuminance}");
            return parser_.GetValue(key: "CALIBRATEDLUMINANCE", 0);
        }

        /// <summary>
        /// Sets Calibrated Luminance
        /// </summary>
        /// <param name="luminance"></param>
        /// <returns></returns>
        public Status SetCalibratedLuminance(int luminance)
        {
            CommandHelper($"CMD={(int)Command.SetCalibratedLuminance};luminance={luminance}");
            return GetResult();
        }

        /// <summary>
        /// Gets Target Luminance
        /// </summary>
        /// <param name="luminance"></param>
        /// <returns></returns>
        public Status GetTargetLuminance(ref int luminance)
        {
            CommandHelper($"CMD={(int)Command.GetTargetLuminance}");
            // The status is read first, but the luminance is assigned whatever the status is.
            // After a failed exchange the caller's variable is overwritten with 0.
            Status res = GetResult();
            luminance = parser_.GetValue(key: "TARGETLUMINANCE", 0);
            logger.WriteLog(EventLevel.Informational, $"Luminance {luminance}");
            return res;
        }

        /// <summary>
        /// Sets Target Luminance
        /// </summary>
        /// <param name="luminance"></param>
        /// <returns></returns>
        public Status SetTargetLuminance(int luminance)
        {
            CommandHelper($"CMD={(int)Command.SetTargetLuminance};luminance={luminance}");
            return GetResult();
        }

        /// <summary>
        /// Sets Max brightness
        /// </summary>
        /// <returns></returns>
        public Status SetMaxBrightness()
        {
            // Uses the cached maximum, so it sends 255 unless GetLuminanceRange has run since
            // construction.
            return SetPanelLuminance(MaxLuminance);
        }

        /// <summary>
        /// Gets Gamma value
        /// </summary>
        /// <param name="gamma"></param>
        /// <returns></returns>
        public Status GetGammaValue(ref double gamma)
        {
            CommandHelper($"CMD={(int)Command.GetGamma}");
            Status res = GetResult();
            // Like the luminance getter, the ref value is overwritten even when the status is
            // Failure, and it becomes 0 in that case.
            gamma = parser_.GetValue(key: "GAMMA", 0d);
            logger.WriteLog(EventLevel.Informational, $"Gamma {gamma}");
            return res;
        }

        /// <summary>
        /// Sets Gamma value
        /// </summary>
        /// <param name="gamma"></param>
        /// <returns></returns>
        public Status SetGammaValue(double gamma)
        {
            // The double is formatted into the command text by string interpolation, using the
            // thread's current formatting culture.
            CommandHelper($"CMD={(int)Command.SetGamma};gamma={gamma}");
            return GetResult();
        }

        /// <summary>
        /// Gets Colorspace name
        /// </summary>
        /// <param name="csName"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public Status GetColorSpaceName(ref string csName, int index = 0)
        {
            CommandHelper($"CMD={(int)Command.GetCsName}");
            Status res = GetResult();
            // The name returned is whatever CSNAME holds, or an empty string after a failed
            // exchange. The index argument plays no part in the request.
            csName = parser_.GetValue("CSNAME", string.Empty);
            logger.WriteLog(EventLevel.Informational, "CsName " + csName);
            return res;
        }

        /// <summary>
        /// Sets Colorspace name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SetColorSpaceName(string name)
        {
            string csWriteName = name;
            // Null or empty names are rejected before anything is sent, and false is returned
            // without touching the socket.
            if (string.IsNullOrEmpty(name))
            {
                logger.WriteLog(EventLevel.Critical, MethodBase.GetCurrentMethod().Name + " Empty/Null string");
                return false;
            }
            if (name.Length > CsNameWriteLength)
            {
                logger.WriteLog(EventLevel.Error, MethodBase.GetCurrentMethod().Name + " Truncating CS Name " + name);
                // For example, a 30-character name keeps only its first 22 characters, and the
                // full original is logged. A 4-character name such as "sRGB" is instead padded
                // with 18 trailing spaces.
                csWriteName = name.Substring(0, CsNameWriteLength);
            }
            // Monitor has reserved buffer of 22 bytes for writing. So we need padding for name with spaces to make it 22 bytes.
            // While reading name corresponds to 22 byte block (including spaces) which will be automatically trimmed apporopriately by parser.
            csWriteName = csWriteName.PadRight(CsNameWriteLength);
            CommandHelper($"CMD={(int)Command.SetCsName};csName={csWriteName}");
            // Success is reported by a boolean RES key in the reply rather than by STATUS, so
            // GetResult is not used here.
            return parser_.GetValue("RES", false);
        }

        /// <summary>
        /// Sets Colorspace preset number
        /// </summary>
        /// <param name="preset"></param>
        /// <returns></returns>
        public Status SetColorSpacePresetNumber(int preset)
        {
            CommandHelper($"CMD={(int)Command.SetPresetNumber};preset={preset}");
            return GetResult();
        }

        /// <summary>
        /// Sets Colorspace
        /// </summary>
        /// <param name="preset"></param>
        /// <returns></returns>
        public Status SetColorSpace(int preset)
        {
            CommandHelper($"CMD={(int)Command.SetColorSpace};preset={preset}");
            return GetResult();
        }

        /// <summary>
        /// Shows the color with given RGB components
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <returns></returns>
        public bool ShowColor(byte red, byte green, byte blue)
        {
            // The three components are sent as decimal numbers from 0 to 255. Success is read from
            // RES, which is false after a failed exchange.
            CommandHelper($"CMD={(int)Command.ShowColor};red={red};green={green};blue={blue}");
            return parser_.GetValue("RES", false);
        }

        /// <summary>
        /// Enables/Disables Internal Pattern
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public Status EnableInternalPattern(byte enable)
        {
            CommandHelper($"CMD={(int)Command.EnableColorPattern};enable={enable}");
            return GetResult();
        }

        /// <summary>
        /// Gets X-Y primaries
        /// </summary>
        /// <param name="rx"></param>
        /// <param name="ry"></param>
        /// <param name="gx"></param>
        /// <param name="gy"></param>
        /// <param name="bx"></param>
        /// <param name="by"></param>
        /// <returns></returns>
        public Status GetXYPrimaries(ref double rx, ref double ry, ref double gx, ref double gy, ref double bx, ref double by)
        {
            CommandHelper($"CMD={(int)Command.GetXYPrimaries}");
            Status res = GetResult();
            // The six ref values are assigned only on Success. Otherwise they keep the caller's
            // values, and those values are still logged.
            if (res == Status.Success)
            {
                rx = parser_.GetValue("RX", 0d);
                ry = parser_.GetValue("RY", 0d);
                gx = parser_.GetValue("GX", 0d);
                gy = parser_.GetValue("GY", 0d);
                bx = parser_.GetValue("BX", 0d);
                by = parser_.GetValue("BY", 0d);
            }
            logger.WriteLog(EventLevel.Informational, $"Primaries {rx},{ry},{gx},{gy},{bx},{by}");
            return res;
        }

        /// <summary>
        /// Sets X-Y primaries
        /// </summary>
        /// <param name="rx"></param>
        /// <param name="ry"></param>
        /// <param name="gx"></param>
        /// <param name="gy"></param>
        /// <param name="bx"></param>
        /// <param name="by"></param>
        /// <returns></returns>
        public Status SetXYPrimaries(double rx, double ry, double gx, double gy, double bx, double by)
        {
            CommandHelper($"CMD={(int)Command.SetXYPrimaries};rx={rx};ry={ry};gx={gx};gy={gy};bx={bx};by={by}");
            return GetResult();
        }

        /// <summary>
        /// Gets WhitePoint XY
        /// </summary>
        /// <param name="wx"></param>
        /// <param name="wy"></param>
        /// <returns></returns>
        public Status GetWhitePointXY(ref double wx, ref double wy)
        {
            CommandHelper($"CMD={(int)Command.GetWhitePointXY}");
            Status res = GetResult();
            // As with the primaries, both ref values are left untouched unless the status is
            // Success.
            if (res == Status.Success)
            {
                wx = parser_.GetValue("WX", 0d);
                wy = parser_.GetValue("WY", 0d);
            }
            logger.WriteLog(EventLevel.Informational, $"WP {wx},{wy}");
            return res;
        }

        /// <summary>
        /// Sets White point XY
        /// </summary>
        /// <param name="wx"></param>
        /// <param name="wy"></param>
        /// <returns></returns>
        public Status SetWhitePointXY(double wx, double wy)
        {
            CommandHelper($"CMD={(int)Command.SetWhitePointXY};wx={wx};wy={wy}");
            return GetResult();
        }

        /// <summary>
        /// Upload Matrix
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public bool UploadMatrix(ushort[] matrix)
        {
            bool status = false;
            // A null matrix returns false without sending anything.
            if (matrix != null)
            {
                // Values are joined with commas and the final comma is removed. For example, { 10,
                // 20, 30 } becomes "CMD=<n>;matrix=10,20,30".
                StringBuilder commandString = new StringBuilder($"CMD={(int)Command.UploadMatrix}" + ";matrix=");
                foreach (ushort value in matrix)
                {
                    commandString.Append(value);
                    commandString.Append(',');
                }
                commandString.Remove(commandString.Length - 1, 1);
                CommandHelper(commandString.ToString());
                status = parser_.GetValue("RES", false);
            }
            return status;
        }

        /// <summary>
        /// Uploads LUTs
        /// </summary>
        /// <param name="preLuts"></param>
        /// <param name="postLuts"></param>
        /// <returns></returns>
        public Status UploadLuts(ushort[] preLuts, ushort[][] postLuts)
        {
            // Both arguments must be non-null. The pre-LUT pass loops over color indices 0, 1 and
            // 2 before any post-LUT is sent.
            if (preLuts == null || postLuts == null)
            {
                return Status.Failure;
            }
            for (byte i = 0; i < 3; i++)
            {
                // The same preLuts array is sent for each of the three color indices, with only
                // the color value changing. The first failure stops the whole upload.
                Status res = UploadLut(preLuts, TypePreLut, i);
                if (res != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PreLut{i} failed");
                    return Status.Failure;
                }
            }
            for (byte i = 0; i < 3; i++)
            {
                // Each color index takes its own post-LUT row, so postLuts needs at least three
                // rows. A null row makes UploadLut return Failure and ends the upload.
                Status res = UploadLut(postLuts[i], TypePostLut, i);
                if (res != Status.Success)
                {
                    logger.WriteLog(EventLevel.Critical, $"Upload PostLut{i} failed");
                    return Status.Failure;
                }
            }
            return Status.Success;
        }

        /// <summary>
        /// Saves configuration to NVRAM
        /// </summary>
        /// <returns></returns>
        public Status SaveToNVRAM()
        {
            CommandHelper($"CMD={(int)Command.SaveToNVRAM}");
            return GetResult();
        }

        /// <summary>
        /// Configures monitor to Native performance mode
        /// </summary>
        /// <returns></returns>
        public Status SetNativePerformance()
        {
            CommandHelper($"CMD={(int)Command.SetNativePerformance}");
            return GetResult();
        }

        /// <summary>
        /// Configures Monitor to Full RGB Range mode
        /// </summary>
        /// <returns></returns>
        public Status SetFullRangeRgb()
        {
            CommandHelper($"CMD={(int)Command.SetFullRangeRGB}");
            return GetResult();
        }

        /// <summary>
        /// Configures Monitor for measurement
        /// </summary>
        /// <returns></returns>
        public Status SetMStarCalFlow()
        {
            CommandHelper($"CMD={(int)Command.SetMStarCalFlow}");
            return GetResult();
        }

        /// <summary>
        /// Gets measurement data from device
        /// </summary>
        /// <param name="meas"></param>
        /// <param name="colorIndex"></param>
        /// <param name="patternIndex"></param>
        /// <returns></returns>
        public Status GetMeasurement(ref XYZ meas, byte colorIndex, byte patternIndex)
        {
            // Both indices travel as decimal numbers. The X, Y and Z fields of the caller's struct
            // are written only when the status is Success.
            CommandHelper($"CMD={(int)Command.GetMeasurement};colorIndex={colorIndex};patternIndex={patternIndex}");
            Status res = GetResult();
            if (res == Status.Success)
            {
                meas.X = parser_.GetValue("X", 0d);
                meas.Y = parser_.GetValue("Y", 0d);
                meas.Z = parser_.GetValue("Z", 0d);
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Disposes CalibMonitor instance
        /// </summary>
        public void Dispose()
        {
            // Only the socket is released. Unlike Close, no close command is sent to the device,
            // even when Open had succeeded.
            Disconnect();
            // do not put Dispose(true) 
            // as calibrator would be disposed for EVERY monitor
            // in MultiMon instance...
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The socket is stored before the connect attempt, so a socket that failed to connect is
        /// still closed later by Disconnect. Every exception is logged and reported as false.
        /// </summary>
        private bool Connect()
        {
            bool status = false;
            (Socket sock, IPEndPoint iPEndPoint) = CreateSocket();
            // A null socket means name resolution or socket creation failed and was already logged
            // in CreateSocket.
            if (sock != null)
            {
                socket_ = sock;
                try
                {
                    sock.Connect(iPEndPoint);
                    status = true;
                }
                catch (ArgumentNullException ex)
                {
                    logger.LogException(ex);
                }
                catch (SocketException ex)
                {
                    logger.LogException(ex);
                }
                catch (ObjectDisposedException ex)
                {
                    logger.LogException(ex);
                }
                catch (System.Security.SecurityException ex)
                {
                    logger.LogException(ex);
                }
                catch (System.InvalidOperationException ex)
                {
                    logger.LogException(ex);
                }
                catch (Exception ex)
                {
                    CalibrationLogger.Instance.Logger.LogException(ex);
                }
            }
            return status;
        }
        private void Disconnect()
        {
            // Setting the field to null keeps repeated Close and Dispose calls from closing the
            // same socket twice.
            if (socket_ != null)
            {
                socket_.Close();
                socket_ = null;
            }
        }
        /// <summary>
        /// The endpoint uses the first address that resolving "localhost" returns, and the socket
        /// is created with that address's family. This can be either an IPv4 or an IPv6 address.
        /// </summary>
        private (Socket, IPEndPoint) CreateSocket()
        {
            try
            {
                IPHostEntry hostInfo = Dns.GetHostEntry(hostNameOrAddress: "localhost");
                // An empty address list would throw here. The general catch below logs it and
                // returns (null, null).
                IPAddress address = hostInfo.AddressList[0];
                IPEndPoint iPEndPoint = new IPEndPoint(address, port: 11608);
                Socket s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                return (s, iPEndPoint);
            }
            catch (SocketException ex)
            {
                logger.LogException(ex);
                return (null, null);
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                return (null, null);
            }
        }
        /// <summary>
        /// The same Encoding.Default turns the command into bytes and the reply back into text, so
        /// both sides must agree on that encoding. A reply is taken from a single Receive call.
        /// </summary>
        private void CommandHelper(string commandString)
        {
            try
            {
                // Every command is one Send followed by one Receive on the same socket, so
                // commands must not overlap on one instance. Each reply overwrites what the parser
                // held from the previous reply. Until a reply arrives, the parser holds only a
                // failed status.
                parser_.Parse("STATUS=Failure");
                _ = socket_.Send(System.Text.Encoding.Default.GetBytes(commandString));
                int count = socket_.Receive(response_);
                string parseString = System.Text.Encoding.Default.GetString(response_, index: 0, count);
                // Socket errors are logged and swallowed below. The parser was reset before the
                // send, so after a failed exchange GetResult gives Failure and other keys their
                // defaults.
                parser_.Parse(parseString);
            }
            catch (ArgumentNullException ex)
            {
                logger.LogException(ex);
            }
            catch (SocketException ex)
            {
                logger.LogException(ex);
            }
            catch (ObjectDisposedException ex)
            {
                logger.LogException(ex);
            }
            catch (System.Security.SecurityException ex)
            {
                logger.LogException(ex);
            }
            catch (System.InvalidOperationException ex)
            {
                logger.LogException(ex);
            }
            catch (Exception ex)
            {
                CalibrationLogger.Instance.Logger.LogException(ex);
            }
        }

        /// <summary>
        /// STATUS is matched against the Status enum names, so "Success" maps to Status.Success. A
        /// missing or unrecognized value such as "Busy" falls back to Status.Failure. Enum.TryParse
        /// also accepts numeric text, which maps to the enum member with that value.
        /// </summary>
        private Status GetResult()
        {
            bool res = Enum.TryParse(parser_.GetValue("STATUS", "Failure"), out Status result);
            return !res ? Status.Failure : result;
        }

        /// <summary>
        /// Called only from Open after a successful open. It reads the model text from RES, and
        /// only its first ModelNameLength characters are compared with each known name, ignoring
        /// case.
        /// </summary>
        private void SetModel()
        {
            CommandHelper($"CMD={(int)Command.GetModel}");
            string model = parser_.GetValue("RES", string.Empty);
            logger.WriteLog(EventLevel.Informational, "Monitor Model " + model);
            // A reply shorter than ModelNameLength, including the empty string a failed exchange
            // leaves behind, is logged and leaves Model unchanged.
            if (model.Length >= ModelNameLength)
            {
                if (model.Substring(0, ModelNameLength).Equals(ModelNameZ25xs, StringComparison.OrdinalIgnoreCase))
                {
                    Model = MonitorModel.Z25xs;
                }
                else if (model.Substring(0, ModelNameLength).Equals(ModelNameZ27xs, StringComparison.OrdinalIgnoreCase))
                {
                    Model = MonitorModel.Z27xs;
                }
                else
                {
                    logger.WriteLog(EventLevel.Critical, "Unknown Model");
                }
            }
            else
            {
                logger.WriteLog(EventLevel.Critical, "Could not fetch monitor model");
            }
        }

        /// <summary>
        /// The LUT values, type and color index are sent in one command, with type and color
        /// appended after the value list. For example, { 0, 512, 1023 } with the pre-LUT type and
        /// color 1 becomes "CMD=&lt;n&gt;;lut=0,512,1023;type=50;color=1".
        /// </summary>
        private Status UploadLut(ushort[] lut, byte type, byte color)
        {
            Status status = Status.Failure;
            // A null LUT returns Failure without sending a command.
            if (lut != null)
            {
                StringBuilder commandString = new StringBuilder($"CMD={(int)Command.UploadLut}" + ";lut=");
                foreach (ushort value in lut)
                {
                    commandString.Append(value);
                    commandString.Append(',');
                }
                commandString.Remove(commandString.Length - 1, 1);
                commandString.Append($";type={type}");
                commandString.Append($";color={color}");
                CommandHelper(commandString.ToString());
                status = GetResult();
            }
            return status;
        }

        /// <summary>
        /// This member and every member below it exist only to satisfy the handler interfaces. Each
        /// throws NotSupportedException, so callers holding this class through
        /// IHDRCalibrationHandler must expect that exception.
        /// </summary>
        public Status EnableHDRRun()
        {
            throw new NotSupportedException();
        }

        public Status DisableHDRRun()
        {
            throw new NotSupportedException();
        }

        public Status EnableHDRDemoMode()
        {
            throw new NotSupportedException();
        }

        public Status DisableHDRDemoMode()
        {
            throw new NotSupportedException();
        }

        public Status SetColorBypass()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This differs only in letter case from EnableInternalPattern above. That method sends a
        /// command, while this one always throws.
        /// </summary>
        public Status EnableInternalpattern(byte pattern)
        {
            throw new NotSupportedException();
        }

        public Status DisableInternalPattern(byte pattern)
        {
            throw new NotSupportedException();
        }

        public Status SaveHDRAdjustment()
        {
            throw new NotSupportedException();
        }

        public Status UploadPanelGamma(ushort[][] gamma)
        {
            throw new NotSupportedException();
        }

        public Status UploadPanelInfo(double maxLuminance, double minLuminance, ColorPrimary.Primary[] hDRcolorPrimaries)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The ushort overload throws, while ShowColor(byte, byte, byte) above is the form that
        /// actually sends a color.
        /// </summary>
        public Status ShowColor(ushort red, ushort green, ushort blue)
        {
            throw new NotSupportedException();
        }

        public Status EnableMaxHDRBackLight()
        {
            throw new NotSupportedException();
        }

        public Status DisableMaxHDRBackLight()
        {
            throw new NotSupportedException();
        }

        public Status RecallColorSettings()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// It always throws, and the snMatch out parameter is never assigned. The monitor is
        /// selected through Open(serialNumber) instead.
        /// </summary>
        public bool Initialize(string SerialNumber, out bool snMatch)
        {
            throw new NotSupportedException();
        }
    }
}
