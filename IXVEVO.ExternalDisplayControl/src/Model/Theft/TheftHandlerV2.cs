using System.Diagnostics.Tracing;
using System.Threading;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Utilities;

namespace IXVEVO.ExternalDisplayControl.Model.Theft
{
    /// <summary>
    /// TheftHandler V2 implementation
    /// </summary>
    public class TheftHandlerV2 : TheftHandler, ITheftHandlerV2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">ILogger instance from external panel library</param>
        public TheftHandlerV2(ILogger logger)
            : base(logger)
        {
        }

        /// <summary>
        /// Gets the Theft Deterrence value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">out parameter to receive the theft deterrence mode</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetTheftDeterrence(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            // Logs through the base class's Logger property, since the logger field is private to
            // the base class.
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftDeterrence");
            // Same half-second pause before a read as the V1 method; only the return type differs.
            Thread.Sleep(Constants.THEFTSLEEP);
            // Returns a VCPErrorCode instead of a bool, so callers can tell a missing display from
            // other failures.
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TheftDeterrence, out vcpSubFunction);
        }

        /// <summary>
        ///  Gets the Theft mode value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">out parameter to receive the theft mode to fill</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetTheftMode(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftMode");
            Thread.Sleep(Constants.THEFTSLEEP);
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TheftMode, out vcpSubFunction);
        }

        /// <summary>
        /// Gets the Theft TimeOut value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="value">out parameter to receive the theft timeout value to fill</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode GetTheftTimeOut(string serialNumber, out int value)
        {
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside GetTheftTimeOut");
            Thread.Sleep(Constants.THEFTDELAY);
            return MonitorHelper.Instance.GetContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.TheftTimeOut, out value);
        }

        /// <summary>
        /// Sets the Theft Deterrence value.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param> 
        /// <param name="vcpSubFunction">theft deterrence mode</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetTheftDeterrence(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftDeterrence");
            // Pauses 200 ms before the write, the same as the V1 setter.
            Thread.Sleep(Constants.THEFTDELAY);
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TheftDeterrence, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Sets both Theft lock pin and Theft unlock pin together.
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="lowPin">Theft locked pin</param>
        /// <param name="highPin">Theft unlock pin</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetTheftLowPinAndHighPin(string serialNumber, int lowPin, int highPin)
        {
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftLowPinAndHighPin");
            // Lock pin first; the unlock pin is attempted only if this returns Success.
            VCPErrorCode vcpErrorCode = MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TheftLowPin, serialNumber, lowPin);
            Thread.Sleep(Constants.THEFTDELAY);
            // On any other code the first error is returned unchanged and the high pin is never
            // sent.
            if (vcpErrorCode is VCPErrorCode.Success)
            {
                Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftLowPinAndHighPin : Set low pin succeeded");
                vcpErrorCode = MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TheftHighPin, serialNumber, highPin);
                Thread.Sleep(Constants.THEFTDELAY);
            }

            // Holds either the low pin error or the high pin result, whichever call ran last.
            return vcpErrorCode;
        }

        /// <summary>
        /// Sets the Theft TimeOut
        /// </summary>
        /// <param name="serialNumber">serial number of a monitor</param>
        /// <param name="value">value to update</param>
        /// <returns>VCP error code</returns>
        public VCPErrorCode SetTheftTimeOut(string serialNumber, int value)
        {
            Logger.WriteLog(EventLevel.Informational, "TheftHadnler : Inside SetTheftTimeOut");
            Thread.Sleep(Constants.THEFTDELAY);
            // The timeout value is sent as given; it is not range checked here.
            return MonitorHelper.Instance.SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.TheftTimeOut, serialNumber, value);
        }
    }
}
