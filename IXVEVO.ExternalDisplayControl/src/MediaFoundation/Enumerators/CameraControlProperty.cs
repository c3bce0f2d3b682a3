/*
 * Property ids passed unchanged to IAMCameraControl. They must keep their numbers, including the
 * gap at 2.
 */
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators
{
    [ComVisible(false)]
    public enum CameraControlProperty
    {
        Pan = 0,
        Tilt = 1,
        Zoom = 3
    }
}
