namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// One measured colour sample; the settable values hold the measurement, while X and Y are
    /// read-only.
    /// </summary>
    public interface IXYZPatternData
    {   
        /// <summary>
        /// X Value
        /// </summary>
        float XValue { get; set; }

        /// <summary>
        /// Y Value
        /// </summary>
        float YValue { get; set; }

        /// <summary>
        /// Z Value
        /// </summary>
        float ZValue { get; set; }

        /// <summary>
        /// X
        /// </summary>
        float X { get;}

        /// <summary>
        /// Y
        /// </summary>
        float Y { get; }
    }
}
