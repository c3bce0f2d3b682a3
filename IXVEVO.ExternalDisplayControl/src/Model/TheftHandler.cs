using System.Diagnostics.Tracing;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Utilities;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// TheftHandler V1 implementation
    /// </summary>
    public class TheftHandler : ITheftHandler
    {
        /// <summary>
        /// Held for the object's lifetime and shared with TheftHandlerV2 through the Logger
        /// property; it is never reassigned after construction.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Gets the logger instance
        /// </summary>
        private protected ILogger Logger
        {
            // Private protected, so only derived classes in this assembly can log through the
            // shared instance.
            get { return _logger; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">ILogger instance from external panel library</param>
        public TheftHandler(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// Gets the Theft Deterrence value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">out parameter to receive the theft deterrence mode</param>
        /// <returns>true if success else false</returns>
        public bool GetTheftDeterrence(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftDeterrence");
            // Waits half a second before the read; the getters here pause longer than the setters.
            Thread.Sleep(Constants.THEFTSLEEP);
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.TheftDeterrence, out vcpSubFunction);
        }

        /// <summary>
        ///  Sets the Theft Deterrence value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">theft deterrence mode</param>
        /// <returns>true if success else false</returns>
        public bool SetTheftDeterrence(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftDeterrence");
            // Pauses before each write, so every call to this method blocks the calling thread for
            // at least 200 ms.
            Thread.Sleep(Constants.THEFTDELAY);
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.TheftDeterrence, serialNumber, vcpSubFunction);
        }

        /// <summary>
        ///  Gets the Theft mode value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">out parameter to receive the theft mode to fill</param>
        /// <returns>true if success else false</returns>
        public bool GetTheftMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftMode");
            Thread.Sleep(Constants.THEFTSLEEP);
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.TheftMode, out vcpSubFunction);
        }

        /// <summary>
        /// Sets both Theft lock pin and Theft unlock pin together.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="lowPin">Theft locked pin</param>
        /// <param name="highPin">Theft unlock pin</param>
        /// <returns>true if success else false</returns>
        public bool SetTheftLowPinAndHighPin(string serialNumber, int lowPin, int highPin)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftLowPinAndHighPin");
            // The lock pin is written first; the unlock pin is written only if this write reports
            // success.
            bool isSuccess = MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.TheftLowPin, serialNumber, lowPin);
            Thread.Sleep(Constants.THEFTDELAY);
            // If the low pin write fails, the high pin is left untouched and false is returned, so
            // the two pins can differ only when the second write fails.
            if (isSuccess)
            {
                _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftLowPinAndHighPin : Set low pin succeeded");
                isSuccess = MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.TheftHighPin, serialNumber, highPin);
                // With both writes succeeding the call blocks for at least 400 ms in total.
                Thread.Sleep(Constants.THEFTDELAY);
            }

            return isSuccess;
        }

        /// <summary>
        /// Gets the current timeout in seconds
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="value">out paramater to receive the current theft timeout</param>
        /// <returns>true if success else false</returns>
        public bool GetTheftTimeOut(string serialNumber, out int value)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftTimeOut");
            Thread.Sleep(Constants.THEFTDELAY);
            // On failure, value holds whatever the helper assigned; callers should check the
            // return value before using it.
            return MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, VCPMasterFunction.TheftTimeOut, out value);
        }

        /// <summary>
        /// Sets the Theft TimeOut
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="value">value to update</param>
        /// <returns>true if success else false</returns>
        public bool SetTheftTimeOut(string serialNumber, int value)
        {
            _logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftTimeOut");
            Thread.Sleep(Constants.THEFTDELAY);
            return MonitorHelper.Instance.SetContinuousVCPFeatureValue(VCPMasterFunction.TheftTimeOut, serialNumber, value);
        }
    }
}
