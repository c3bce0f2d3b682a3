/*
 * Internal enums for display settings, plus uint-backed topology and query flag values.
 */
using System;

namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    internal enum DisplayProperties
    {
        Resolution,
        Frequency,
        Orientation
    }

    /// <summary>
    /// Members other than Zero and ForceUint32 are single bits, so they can combine. ForceUint32
    /// sets all 32 bits.
    /// </summary>
    [Flags]
    internal enum DisplayConfigTopologyId : uint
    {
        Zero = 0x0,
        Internal = 0x00000001,
        Clone = 0x00000002,
        Extend = 0x00000004,
        External = 0x00000008,
        ForceUint32 = 0xFFFFFFFF
    }

    internal enum QueryDeviceConfigFlags : uint
    {
        QdcAllPaths = 0x00000001,
        QdcOnlyActivePaths = 0x00000002,
        QdcDatabaseCurrent = 0x00000004
    }
}
