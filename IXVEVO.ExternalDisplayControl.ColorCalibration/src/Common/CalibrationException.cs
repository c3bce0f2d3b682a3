using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Extension of Exception class, added to handle Colour calibration exceptions
    /// </summary>
    public class CalibrationException : Exception
    {
        /// <summary>
        /// Private, so every instance that can be built outside this class carries a message.
        /// </summary>
        private CalibrationException() { }

        /// <summary>
        /// Instantiates a new instance of the CalibrationException class.
        /// </summary>
        /// <param name="message">Custom message to be associated with the exception</param>
        public CalibrationException(string message) : base(message) { }

        /// <summary>
        /// Instantiates a new instance of the CalibrationException class.
        /// </summary>
        /// <param name="message">Custom message to be associated with the exception</param>
        /// <param name="innerException">The exception to be wrapped</param>
        public CalibrationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
