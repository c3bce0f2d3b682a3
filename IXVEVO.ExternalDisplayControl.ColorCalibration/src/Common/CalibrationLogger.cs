using IXVEVO.ExternalControl.Log;
using System;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Wrapper class for the library-level logger
    /// </summary>
    public sealed class CalibrationLogger
    {
        #region instance
        /// <summary>
        /// The only instance is the one built by Instance.
        /// </summary>
        private CalibrationLogger() { }

        /// <summary>
        /// static lazy loaded singleton instance
        /// </summary>
        private static readonly Lazy<CalibrationLogger> instance = new(() => new());

        /// <summary>
        /// Gets the instance of the CalibrationLogger in use
        /// </summary>
        public static CalibrationLogger Instance => instance.Value;
        #endregion instance

        /// <summary>
        /// Gets or sets the Common logger instance
        /// </summary>
        public ILogger Logger { get; set; }
    }
}
