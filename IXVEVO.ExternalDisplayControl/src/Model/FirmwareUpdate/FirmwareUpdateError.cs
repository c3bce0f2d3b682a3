namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    /// <summary>
    /// Enum which defines Firmware Update error messages. 
    /// </summary>
    public enum FirmwareUpdateError
    {
        /// <summary>
        /// Negative values are failures and zero or positive are results, so a check for "value
        /// below zero" catches every error here.
        /// </summary>
        UptoDateFirmware = -6,
        ConnectionFailed = -5,
        RecipeInvalid = -4,
        UpdateNotFound = -3,
        DownloadFailed = -2,
        DownloadSuccess = 1,
        UpdateFound = 0
    }
}
