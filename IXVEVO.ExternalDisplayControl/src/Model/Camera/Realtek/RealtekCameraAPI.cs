using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Model.Camera.Realtek
{
    /// <summary>
    /// Face-follow auto exposure of Realtek display cameras, through the camera vendor's native
    /// library; both calls return false when the camera does not answer.
    /// </summary>
    public static class RealtekCameraAPI
    {
        private const string RealtekCameraDll = "RealtekCameraAPI.dll";

        [DllImport(RealtekCameraDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetFaceAE([MarshalAs(UnmanagedType.I1)] ref bool enabled);

        [DllImport(RealtekCameraDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SetFaceAE([MarshalAs(UnmanagedType.I1)] bool enable);
    }
}
