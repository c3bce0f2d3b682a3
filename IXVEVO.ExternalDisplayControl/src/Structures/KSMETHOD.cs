using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// The KSMETHOD structure identifies a method (or an event) within a set, laid out like KSPROPERTY.
    /// </summary>
    [ComVisible(false)]
    [Serializable()]
    public struct KSMETHOD
    {
        public Guid Set;

        [MarshalAs(UnmanagedType.U4)]
        public int Id;

        [MarshalAs(UnmanagedType.U4)]
        public int Flags;
    }
}
