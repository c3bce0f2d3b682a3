/*
 * Gathers fixed values shared across the display-control code, grouped in regions by the feature
 * that uses them. These include Win32 message and device event codes, timing values, EDID and MCCS
 * parsing keys, registry paths, scheduler names and separators, and camera USB identifiers.
 */
using IXVEVO.ExternalDisplayControl.Structures;

using System;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    internal static class Constants
    {
        /// <summary>
        /// Zero matches the FALSE that Win32 BOOL functions return on failure, so a result equal to
        /// this means the call failed.
        /// </summary>
        public const int APICallFails = 0;
        public const int MinimumFrequency = 10;
        public const int External = 0x0;
        public const int Internal = 0x01;
        /// <summary>
        /// Milliseconds: 1000, 2000 and 3000 equal one, two and three seconds.
        /// </summary>
        public const int OneSec = 1000;
        public const int TwoSec = 2000;
        public const int ThreeSec = 3000;
        /// <summary>
        /// Negative, so it lies outside any array index and any byte value from 0 to 255.
        /// </summary>
        public const int Invalid = -1;
        /// <summary>
        /// An EDID base block is 128 bytes, and each extension block adds another 128.
        /// </summary>
        public const int EdidLength = 128;
        /// <summary>
        /// EDID stores the year of manufacture as an offset from 1990, so a stored byte of 30
        /// decodes to 2020.
        /// </summary>
        public const int YomMinValue = 1990;
        /// <summary>
        /// Name of the WMI method that reads one raw EDID block, with BlockId as its input block
        /// index and BlockContent as its returned bytes.
        /// </summary>
        public const string WmiGetMonitorRawEEdidV1Block = "WmiGetMonitorRawEEdidV1Block";
        public const string BlockId = "BlockId";
        public const string BlockContent = "BlockContent";
        public const string Active = "Active";
        public const string GenericPnP = "Generic PnP Monitor";

        /// <summary>
        /// Section keywords of an MCCS capabilities string, each followed by a value in
        /// parentheses; for example, vcp(10 12) lists the VCP codes 0x10 and 0x12.
        /// </summary>
        public const string TypeStart = "type";
        public const string ProtStart = "prot";
        public const string CmdsStart = "cmds";
        public const string VcpStart = "vcp";
        public const string ModelStart = "model";
        public const string MccsVersStart = "mccs_ver";
        public const string WindowStart = "window";
        public const string VcpNameStart = "vcpname";
        public const string MswhqlStart = "mswhql";
        public const int VcpExecutionDelay = 200;
        /// <summary>
        /// ZeroByteString writes zero in the two-character form of a byte.
        /// </summary>
        public const int ByteMaxValue = 255;
        public const string ZeroByteString = "00";
        public const int OSDOpenError = 0xAAAA;
        public const int THEFTSLEEP = 500;
        public const int THEFTDELAY = 200;
        internal const int LIVEUPDATEZEROSLEEP = 300;
        internal const int OSDSYNCTIMER = 20000;

        #region USB Device status
        // needed to receive the notification messages
        internal const string HiddenEventWindow = "HiddenEventWindow";
        /// <summary>
        /// WM_COPYDATA, which another process sends to pass a block of data to a window.
        /// </summary>
        public const int CopyDataMessage = 0x4A;
        /// <summary>
        /// Its wParam carries DbtDeviceArrival or DbtDeviceRemoveComplete when a device is attached
        /// or removed.
        /// </summary>
        internal const int DeviceChange = 0x0219; // device change event
        #endregion USB Device status

        #region scheduler constant 
        public const string SchedulerAppName = "HPExternalControlScheduler.exe";
        internal const string TaskDefinition = "Display Control Scheduler Task";
        internal const string LBLTaskDefinition = "Display Control Low blue light Scheduler Task";
        public const string LogDllName = "IXVEVO.ExternalControl.Log.dll";
        /// <summary>
        /// The three separators are distinct characters, so values split by one can contain values
        /// split by another without ambiguity.
        /// </summary>
        public const char SchedulerArgumentSplitter = '~';
        public const char SchedulerVcpCodeAndValueSplitter = '#';
        public const char SchedulerSerialNumberSplitter = '|';
        public const string SchedulerTaskName = "DisplayControlTask_";
        public const string LBLOnSchedulerTaskName = "DisplayControlLBLOnTask_";
        public const string LBLOffSchedulerTaskName = "DisplayControlLBLOffTask_";
        public const string hp = "IXVEVO";
        public const string ExternalControl = "IXVEVO External Control";
        public const string scheduler = "Scheduler";
        #endregion scheduler constant 

        #region Display topology change constants

        /// <summary>
        /// WM_DISPLAYCHANGE, broadcast after the display resolution changes.
        /// </summary>
        internal const int DisplayChange = 0x007E;
        public const int DbtDeviceArrival = 0x8000;
        public const int DbtDeviceRemoveComplete = 0x8004;
        #endregion Display topology change constants

        /// <summary>
        /// This is the Windows DPI at 100% scaling, so a monitor at 144 DPI scales by 144 / 96 =
        /// 1.5.
        /// </summary>
        public const int DefaultDpi = 96;
        internal const string displays = "HPx";
        #region Supported camera names
        internal const string SupportedCameraName = "IXVEVO Display Camera";
        internal const string SupportedAICameraName = "IXVEVO Display 5MP AI HDR camera";
        /// <summary>
        /// USB hardware ID fragments in lowercase, vendor then product in hex; device paths may
        /// report them in upper case, so a case-insensitive comparison is needed.
        /// </summary>
        internal const string SupportedPid5458 = "vid_0408&pid_5458";
        internal const string SupportedPid5452 = "vid_0408&pid_5452";
        internal const string SupportedPid5455 = "vid_0408&pid_5455";
        internal const string SupportedPid5459 = "vid_0408&pid_5459";
        internal const string SupportedPid06b5 = "vid_03f0&pid_06b5";
        internal const string SupportedPid5492 = "vid_0408&pid_5492";
        #endregion Supported camera names

        #region Log constant
        /// <summary>
        /// String for defining the type of log level availabel for the log file writter
        /// </summary>
        public const string logLevel = "LogLevel";
        /// <summary>
        /// Same path as ParentAppRegPath below.
        /// </summary>
        public const string logRegPath = @"SOFTWARE\IXVEVO";
        #endregion Log constant

        #region APP Connection Constants
        /// <summary>
        /// Equals ParentAppRegPath, a backslash and appKeyName, so these three must change
        /// together.
        /// </summary>
        internal const string AppRegPath = @"SOFTWARE\IXVEVO\ExternalDisplayControl";
        internal const string ParentAppRegPath = @"SOFTWARE\IXVEVO";
        // for this user
        internal const string appKeyName = "ExternalDisplayControl";
        #endregion

        #region Log Path Constants
        /// <summary>
        /// this is the log file path 
        /// </summary>
        public const string LogPath = "\\IXVEVO\\IXVEVO External Control";
        #endregion Log Path Constants

        #region Automatic FW Update Registry and constants
        internal const string RegistryAutoFwUpdateTrue = "True";
        internal const string RegistryAutoFwUpdateFalse = "False";
        public const string ServerTypeKey = "FWUPDATETYPE";
        #endregion Automatic FW Update Registry and constants

        #region HPI should show theft deterrence alert
        public const string FOVRegistryKey = "FOVValue";
        #endregion HPI should show theft deterrence alert

        #region Camera maximum zoom constants 
        public const int CameraMaximumZoom = 200;
        public const int CameraZoomStepCount = 5;
        #endregion

        #region calculation use
        /// <summary>
        /// 0xF is 15, the index of the highest bit of a 16-bit value when bits are counted from
        /// zero.
        /// </summary>
        public const int TwoByteMSBIndex = 0xF;
        #endregion calculation use

        #region Cache File paths
        public const string SoftLightRegText = "SOFTLIGHTSTRING";
        /// <summary>
        /// Unlike LogPath, this has no leading backslash, so joining it to a base folder needs a
        /// separator, as Path.Combine supplies.
        /// </summary>
        public const string AppDataCachePath = "IXVEVO\\IXVEVO External Control\\Cache";
        #endregion

        public const string SchedulerDllName = "HPExternalControlScheduler.dll";
        public const string SchedulerConfigName = "HPExternalControlScheduler.runtimeconfig.json";

        #region Numbers from -3 to 8 
        public const int NegThree = -3;
        public const int NegTwo = -2;
        public const int NegOne= -1;
        public const int ZeroValue = 0;
        public const int One = 1;
        public const int Two = 2;
        public const int Three = 3;
        public const int Four = 4;
        public const int Five = 5;
        public const int Six = 6;
        public const int Seven = 7;
        public const int Eight = 8;
        #endregion Numbers from -3 to 8
    }
}
