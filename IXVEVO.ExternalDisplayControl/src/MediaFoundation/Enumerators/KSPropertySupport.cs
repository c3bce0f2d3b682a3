using System;

namespace IXVEVO.ExternalDisplayControl.MediaFoundation.Enumerators
{
    /// <summary>
    /// Values are native kernel-streaming property flags and combine with bitwise OR; the enum is
    /// uint so the top bit, 0x80000000, fits.
    /// </summary>
    [Flags]
    public enum KSPropertySupport : uint
    {
        /// <summary>
        /// The driver supports this property set and item to get values
        /// </summary>
        KSPROPERTY_TYPE_GET = 0x00000001,

        /// <summary>
        /// The driver handles this property item to get the size needed to read
        /// this item (VT_I4).
        /// </summary>
        KSPROPERTY_TYPE_GETPAYLOADSIZE = 0x00000004,

        /// <summary>
        /// The driver supports this property set and item to set values
        /// </summary>
        KSPROPERTY_TYPE_SET = 0x00000002,

        /// <summary>
        /// The driver supports this method (VT_BOOL)
        /// </summary>
        KSPROPERTY_TYPE_SETSUPPORT = 0x00000100,

        /// <summary>
        /// The driver supports this item (VT_BOOL)
        /// </summary>
        KSPROPERTY_TYPE_BASICSUPPORT = 0x00000200,

        /// <summary>
        /// The driver supports finding related devices and
        /// properties (VT_BOOL) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_RELATIONS = 0x00000400,

        /// <summary>
        /// The driver supports updating the COM singleton for global properties (VT_BOOL) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_SERIALIZESET = 0x00000800,

        /// <summary>
        /// The driver supports loading properties and value from a file/registry (VT_BOOL) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_UNSERIALIZESET = 0x00001000,

        /// <summary>
        /// The driver supports loading a raw buffer as properties and values from a file/registry (VT_BOOL) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_SERIALIZERAW = 0x00002000,

        /// <summary>
        /// The driver supports loading/saving properties and value to a raw buffer (VT_BOOL) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_UNSERIALIZERAW = 0x00004000,

        /// <summary>
        /// The driver supports saving properties and values to a memgmt.VT_IHVPIN (VT_I4) (Win 98/2000 only)
        /// </summary>
        KSPROPERTY_TYPE_SERIALIZESIZE = 0x00008000,

        /// <summary>
        /// The driver supports resetting the property to its default value. (VT_BOOL) (Win XP and later)
        /// </summary>
        KSPROPERTY_TYPE_DEFAULTVALUES = 0x00010000,

        /// <summary>
        /// KSPROPERTY_TYPE_TOPOLOGY (Win XP and later)
        /// </summary>
        KSPROPERTY_TYPE_TOPOLOGY = 0x10000000,

        /// <summary>
        /// KSPROPERTY_TYPE_HIGHPRIORITY (Win XP and later)
        /// </summary>
        KSPROPERTY_TYPE_HIGHPRIORITY = 0x08000000,

        /// <summary>
        /// KSPROPERTY_TYPE_FSFILTERSCOPE (Win XP and later)
        /// </summary>
        KSPROPERTY_TYPE_FSFILTERSCOPE = 0x40000000,

        /// <summary>
        /// KSPROPERTY_TYPE_COPYPAYLOAD
        /// </summary>
        KSPROPERTY_TYPE_COPYPAYLOAD = 0x80000000

    }
}
