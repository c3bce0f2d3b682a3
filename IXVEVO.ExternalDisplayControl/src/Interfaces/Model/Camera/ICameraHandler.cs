using IXVEVO.ExternalDisplayControl.MediaFoundation;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera
{
    /// <summary>
    /// Camera settings of a monitor's web cam (CameraHandler).
    /// </summary>
    public interface ICameraHandler
    {
        bool ExecuteCameraReset(string deviceID);
        List<MFDevice> GetAllCameraDevices();
    }
}
