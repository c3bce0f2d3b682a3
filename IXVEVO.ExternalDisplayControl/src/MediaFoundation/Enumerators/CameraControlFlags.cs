/*
 * Flags that go with camera control values. None is zero, while Auto and Manual are separate bits.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators
{
    [Flags]
    [ComVisible(false)]
    public enum CameraControlFlags
    {
        None = 0x0,
        Auto = 0x1,
        Manual = 0x2
    }
}
