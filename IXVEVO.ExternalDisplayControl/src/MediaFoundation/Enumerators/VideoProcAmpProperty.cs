using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators
{
    /// <summary>
    /// Video processing amplifier properties, numbered as the native interface numbers them;
    /// only the ones used here are listed.
    /// </summary>
    [ComVisible(false)]
    public enum VideoProcAmpProperty
    {
        Brightness = 0,
        Contrast = 1,
        Saturation = 3,
        WhiteBalance = 7,
        BacklightCompensation = 8
    }
}
