namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Result of a calibration step. Success is zero and every error is negative, so callers may
    /// test "&lt; 0". CalibMonitor parses the members by name from its service's replies.
    /// </summary>
    public enum Status
    {
        /// <summary>The step succeeded.</summary>
        Success = 0,
        /// <summary>Success under the name ExternalDisplayControl tests.</summary>
        PASS = Success,
        /// <summary>The step failed.</summary>
        Failure = -1,
        /// <summary>Failure under the name ExternalDisplayControl tests.</summary>
        FAIL = Failure,
        /// <summary>No or a bad reply from the monitor.</summary>
        ErrorMonitorComm = -2,
        /// <summary>No or a bad reply from the colorimeter.</summary>
        ErrorColoriMeterComm = -3,
        /// <summary>A parameter is out of range.</summary>
        ErrorInvalidParam = -4,
        /// <summary>The monitor's serial number is not the selected one.</summary>
        SERIAL_NUMBER_MISMATCH = -5,
        /// <summary>SERIAL_NUMBER_MISMATCH under the name ColorCalibration returns.</summary>
        ErrorSerialNoMismatch = SERIAL_NUMBER_MISMATCH,
        /// <summary>An exception stopped the step.</summary>
        RUNTIME_ERROR = -6,
        /// <summary>The monitor holds no complete calibration.</summary>
        CALIBRATION_INCOMPLETE = -7,
        /// <summary>A color preset has no name.</summary>
        COLOR_PRESET_NAME_MISSING = -8,
        /// <summary>The monitor holds no customer data.</summary>
        CUST_DATA_DOES_NOT_EXIST = -9,
        /// <summary>The customer data is out of range.</summary>
        CUST_DATA_OUT_OF_RANGE = -10,
        /// <summary>The window may not be resized.</summary>
        RESIZE_NOT_ALLOWED = -11,
        /// <summary>No monitor could be assigned.</summary>
        MONITOR_ASSIGN_FAILED = -12,
        /// <summary>No calibration licence was found.</summary>
        LICENSE_NOT_FOUND = -13,
        /// <summary>The monitor's scaler is not supported.</summary>
        NOT_SUPPORTED = -14
    }
}
