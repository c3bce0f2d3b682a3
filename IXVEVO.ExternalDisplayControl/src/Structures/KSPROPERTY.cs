using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// The KSPROPERTY structure identifies a specific property item within a property set
    /// </summary>
    [ComVisible(false)]
    [Serializable()]
    public struct KSPROPERTY
    {
        /// <summary>
        /// The GUID is the identifier for the property set, and the ID defines the property item within
        /// the property set.
        /// </summary>
        public Guid Set;

        /// <summary>
        /// The GUID is the identifier for the property set, and the ID defines the property item within
        /// the property set.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public int Id;

        /// <summary>
        /// The flags specify whether it is a Get or Set property, particularly for WDM streaming devices.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public KSPropertySupport Flags;
    }
}
