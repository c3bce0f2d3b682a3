namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// Error codes raised by CalibrationInitializationErrorOccurred; 0 is an error not listed
    /// here.
    /// </summary>
    public enum CalibrationError
    {
        Failed = 1,
        RuntimeError,
        PresetsEmpty,
        NoRelatedMonitor,
        LicenseNotFound,
        ScalarNotSupported,
        MaximumPresetsCreated
    }
}
