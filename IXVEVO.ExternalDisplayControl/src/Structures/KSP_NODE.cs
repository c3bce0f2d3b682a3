using IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators;
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// KSP_NODE
    /// </summary>
    /// <remarks>
    /// Documentation : http://msdn.microsoft.com/en-us/library/ff558723(VS.85).aspx
    /// </remarks>
    [ComVisible(false)]
    [Serializable()]
    public struct KSP_NODE
    {
        /// <summary>
        /// The KSPROPERTY structure identifies a specific property item within a property set
        /// </summary>
        public KSPROPERTY Property;

        /// <summary>
        /// The node ID
        /// </summary>
        public int NodeId;

        /// <summary>
        /// Reserved
        /// </summary>
        public int Reserved;
    }
}
