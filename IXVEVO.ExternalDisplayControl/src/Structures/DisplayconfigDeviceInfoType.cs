/*
 * Request codes stored in DisplayconfigDeviceInfoHeader.type to choose which device-info packet is
 * read or written.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    /// <summary>
    /// Helps figure out which device the data being pulled from is coming from.
    /// </summary>
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigDeviceInfoType : uint
    {
        /// <summary>
        /// Numbering starts at 1, so a zero-filled header has a type that matches no member.
        /// </summary>
        DisplayconfigDeviceInfoGetSourceName = 1,
        DisplayconfigDeviceInfoGetTargetName = 2,
        DisplayconfigDeviceInfoGetTargetPreferredMode = 3,
        DisplayconfigDeviceInfoGetAdapterName = 4,
        DisplayconfigDeviceInfoSetTargetPersistence = 5,
        DisplayconfigDeviceInfoGetTargetBaseType = 6,
        DisplayconfigDeviceInfoGetSupportVirtualResolution = 7,
        DisplayconfigDeviceInfoSetSupportVirtualResolution = 8,
        DisplayconfigDeviceInfoGetAdvancedColorInfo = 9,
        DisplayconfigDeviceInfoSetAdvancedColorState = 10,
        DisplayconfigDeviceInfoGetSdrWhiteLevel = 11,
        /// <summary>
        /// The underlying type is already uint, so this member only claims the top value,
        /// 4294967295. It does not change the enum's size.
        /// </summary>
        DisplayconfigDeviceInfoForceUint32 = 0xFFFFFFFF,
    }
}
