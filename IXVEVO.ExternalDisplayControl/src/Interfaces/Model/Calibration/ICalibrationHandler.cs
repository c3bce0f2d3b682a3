namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Calibration
{
    /// <summary>
    /// Color calibration of a monitor (CalibrationHandler).
    /// </summary>
    public interface ICalibrationHandler
    {
    }
}
