using System.Runtime.InteropServices;
using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Model.Camera
{
    /// <summary>
    /// The AI camera's features (HDR, auto framing, background blur, face-follow AE), switched
    /// through the camera's native settings library. A null device path means the first AI
    /// camera found.
    /// </summary>
    public static class AICameraSettings
    {
        private const string AICameraDll = "AICameraSettings.dll";

        [DllImport(AICameraDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern CameraAIFeatureResult HPFI_GetCameraAIStatus(string devicePath, CameraAIFeature feature, [MarshalAs(UnmanagedType.I1)] out bool status);

        [DllImport(AICameraDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern CameraAIFeatureResult HPFI_SetCameraAIProperty(string devicePath, CameraAIFeature feature, [MarshalAs(UnmanagedType.I1)] bool enable);
    }
}
