using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera;
using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalDisplayControl.Model.Camera
{
    /// <summary>
    /// Adds error-code variants of the AI webcam reads and writes; every method only logs and
    /// forwards to the shared monitor helper, which picks the display by serial number.
    /// </summary>
    public class CameraHandlerV2 : CameraHandler, ICameraHandlerV2
    {
        /// <summary>
        /// Gets the Auto framing value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetAICameraAutoFramingWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : GetAICameraAutoFramingWithVCP");
            // The feature code is the only difference between the three getters; the helper's
            // error code is returned unchanged, so callers must check it before trusting
            // vcpSubFunction.
            return Utilities.MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AIWebCamAutoFraming, out vcpSubFunction);
        }

        /// <summary>
        /// Gets the Background behind blur value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetAICameraBGBlurWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : GetAICameraBGBlurWithVCP");
            // Background blur is read as a non-continuous feature, so vcpSubFunction holds a
            // discrete setting rather than a level in a range.
            return Utilities.MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AIWebCamBGBlur, out vcpSubFunction);
        }

        /// <summary>
        /// Gets the High Dynamic Range(HDR) value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode GetAICameraHDRWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : GetAICameraHDRWithVCP");
            return Utilities.MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.AIWebCamHDR, out vcpSubFunction);
        }

        /// <summary>
        /// Sets the Auto framing value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetAICameraAutoFramingWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : SetAICameraAutoFramingWithVCP");
            // Argument order differs from the getters: the feature code comes first and the serial
            // number second here, so swapping them when copying a getter call will not
            // compile-check if both were strings.
            return Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AIWebCamAutoFraming, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Sets the Background behind blur value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetAICameraBGBlurWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : SetAICameraBGBlurWithVCP");
            return Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AIWebCamBGBlur, serialNumber, vcpSubFunction);
        }

        /// <summary>
        /// Sets the High Dynamic Range(HDR) value with error code
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="vcpSubFunction"></param>
        /// <returns></returns>
        public VCPErrorCode SetAICameraHDRWithVCP(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            Logger.WriteLog(EventLevel.Informational, "Inside CameraHandlerV2 : SetAICameraHDRWithVCP");
            // HDR is written as a non-continuous feature like framing and blur; the returned code
            // reports the write result and no value is read back here.
            return Utilities.MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.AIWebCamHDR, serialNumber, vcpSubFunction);
        }
    }
}
