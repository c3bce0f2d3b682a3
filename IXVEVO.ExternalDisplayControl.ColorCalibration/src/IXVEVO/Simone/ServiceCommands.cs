namespace IXVEVO.Simone
{
    /// <summary>
    /// Socket constants
    /// </summary>
    public static class SocketParams
    {
        /// <summary>
        /// Host
        /// </summary>
        public const string HOST = "localhost";

        /// <summary>
        /// Port
        /// </summary>
        public const int PORT = 11608;

        /// <summary>
        /// Buffer
        /// </summary>
        public const int BUFSIZE = 16 * 1024 * 1024;
    }

    /// <summary>
    /// Enum contains the list supported command
    /// </summary>
    public enum GLHubServiceCommand
    {
        /// <summary>
        /// GLHubServiceCommand.IsInstalled
        /// </summary>
        IsInstalled,

        /// <summary>
        /// GLHubServiceCommand.OpenMonitor
        /// </summary>
        OpenMonitor,

        /// <summary>
        /// GLHubServiceCommand.GetModel
        /// </summary>
        GetModel,

        /// <summary>
        /// GLHubServiceCommand.GetLuminanceRange
        /// </summary>
        GetLuminanceRange,

        /// <summary>
        /// GLHubServiceCommand.GetPresetCount
        /// </summary>
        GetPresetCount,

        /// <summary>
        /// GLHubServiceCommand.GetPanelLuminance
        /// </summary>
        GetPanelLuminance,

        /// <summary>
        /// GLHubServiceCommand.SetPanelLuminance
        /// </summary>
        SetPanelLuminance,

        /// <summary>
        /// GLHubServiceCommand.GetCalibratedLuminance
        /// </summary>
        GetCalibratedLuminance,

        /// <summary>
        /// GLHubServiceCommand.SetCalibratedLuminance
        /// </summary>
        SetCalibratedLuminance,

        /// <summary>
        /// GLHubServiceCommand.GetTargetLuminance
        /// </summary>
        GetTargetLuminance,

        /// <summary>
        /// GLHubServiceCommand.SetTargetLuminance
        /// </summary>
        SetTargetLuminance,

        /// <summary>
        /// GLHubServiceCommand.GetGamma
        /// </summary>
        GetGamma,

        /// <summary>
        /// GLHubServiceCommand.SetGamma
        /// </summary>
        SetGamma,

        /// <summary>
        /// GLHubServiceCommand.GetColorSpaceName
        /// </summary>
        GetColorSpaceName,

        /// <summary>
        /// GLHubServiceCommand.SetColorSpaceName
        /// </summary>
        SetColorSpaceName,

        /// <summary>
        /// GLHubServiceCommand.SetCSpacePresetNum
        /// </summary>
        SetCSpacePresetNum,

        /// <summary>
        /// GLHubServiceCommand.SetColorSpace
        /// </summary>
        SetColorSpace,

        /// <summary>
        /// GLHubServiceCommand.ShowColor
        /// </summary>
        ShowColor,

        /// <summary>
        /// GLHubServiceCommand.EnableInternalPattern
        /// </summary>
        EnableInternalPattern,

        /// <summary>
        /// GLHubServiceCommand.GetXYPrimaries
        /// </summary>
        GetXYPrimaries,

        /// <summary>
        /// GLHubServiceCommand.SetXYPrimaries
        /// </summary>
        SetXYPrimaries,

        /// <summary>
        /// GLHubServiceCommand.GetWhitePointXY
        /// </summary>
        GetWhitePointXY,

        /// <summary>
        /// GLHubServiceCommand.SetWhitePointXY
        /// </summary>
        SetWhitePointXY,

        /// <summary>
        /// GLHubServiceCommand.UploadMatrix
        /// </summary>
        UploadMatrix,

        /// <summary>
        /// GLHubServiceCommand.SaveToNVRAM
        /// </summary>
        SaveToNVRAM,

        /// <summary>
        /// GLHubServiceCommand.SetNativePerformance
        /// </summary>
        SetNativePerformance,

        /// <summary>
        /// GLHubServiceCommand.SetFullRangeRgb
        /// </summary>
        SetFullRangeRgb,

        /// <summary>
        /// GLHubServiceCommand.SetMStarCalFlow
        /// </summary>
        SetMStarCalFlow,

        /// <summary>
        /// GLHubServiceCommand.GetMeasurement
        /// </summary>
        GetMeasurement,

        /// <summary>
        /// GLHubServiceCommand.UploadLut
        /// </summary>
        UploadLut,

        /// <summary>
        /// GLHubServiceCommand.Close
        /// </summary>
        Close,

        /// <summary>
        /// Unnamed trailing commands; because values are implicit, they must stay after Close so
        /// earlier command numbers keep their values.
        /// </summary>
        Command1,

        Command2,

        Command3,

        Command4,

        Command5,

        Command6,

        /// <summary>
        /// The commands above under the names CalibMonitor sends.
        /// </summary>
        Open = OpenMonitor,

        GetCsName = GetColorSpaceName,

        SetCsName = SetColorSpaceName,

        SetPresetNumber = SetCSpacePresetNum,

        EnableColorPattern = EnableInternalPattern,

        SetFullRangeRGB = SetFullRangeRgb,
    }
}
