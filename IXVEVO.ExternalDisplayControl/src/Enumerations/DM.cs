using System;

namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    /// <summary>
    /// The DEVMODE dmFields bits that say which display fields are set.
    /// </summary>
    [Flags]
    internal enum DM : int
    {
        DisplayOrientation = 0x00000080,
        BitsPerPixel = 0x00040000,
        PelsWidth = 0x00080000,
        PelsHeight = 0x00100000,
        DisplayFrequency = 0x00400000
    }
}
