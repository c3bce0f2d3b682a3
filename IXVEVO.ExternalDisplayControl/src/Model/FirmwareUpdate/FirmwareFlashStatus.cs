/*
 * Result codes for a firmware flash. Success is 0, local failures are negative and installer-side
 * failures run from 101 to 111.
 */
namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    public enum FirmwareFlashStatus
    {
        Success = 0,
        Failure = -1,
        UpdateNotSupported = -2,
        WriteProtected = -3,
        BinaryCorrupt = -4,
        InvalidArguments = -5,
        FileNotFound = -6,
        DownloadFailure = -7,
        DownloadTimeOut = -8,
        FileCreationFailure = -9,
        FileReadFailue = -10,
        EmptyRecipePackageVersion = -11,
        ExitByApplication = -12,
        InstallorStageFailure = 101,
        ConfigurationFileLoadFailure = 102,
        FWPackageLoadFailure = 103,
        NoDevicetoCommunicate = 104,
        OutofDateFwDetected = 105,
        AnotherHPFWInstallerRunning = 106,
        DeviceNotConnected = 107,
        ForceOptionDisabled = 108,
        HostUnableToUpdateFW = 109,
        InvalidParameterHookOnly = 110,
        PowerButtonSensititvitySetFailure = 111,
        /// <summary>
        /// In decimal, 0x102 is 258, 0x57 is 87 and 0x490 is 1168, so none collide with 101–111. An
        /// int from outside this list casts to an unnamed value.
        /// </summary>
        TimeOut = 0x102,
        InvalidParameters = 0x57,
        ERROR_NOT_FOUND = 0x490
    }
}
