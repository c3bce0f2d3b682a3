using System;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators
{
    /// <summary>
    /// Flags for VideoProcAmpProperty
    /// </summary>
    [Flags]
    public enum VideoProcAmpFlags
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0x00000000,

        /// <summary>
        /// The property is automatically controlled by the hardware
        /// </summary>
        Auto = 0x00000001,

        /// <summary>
        /// 	The property is manual
        /// </summary>
        Manual = 0x00000002
    }
}
