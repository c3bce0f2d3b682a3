/*
 * Output connector codes for a display target. The numbering is not contiguous and includes two
 * high values.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265921(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigVideoOutputTechnology : uint
    {
        /// <summary>
        /// Other and ForceUint32 share 0xFFFFFFFF. Both names compare equal, and a switch can list
        /// only one of them.
        /// </summary>
        DisplayconfigOutputTechnologyOther = 0xFFFFFFFF,
        /// <summary>
        /// Hd15 is 0, so a zero-filled target reads as Hd15, not Other.
        /// </summary>
        DisplayconfigOutputTechnologyHd15 = 0,
        DisplayconfigOutputTechnologySvideo = 1,
        DisplayconfigOutputTechnologyCompositeVideo = 2,
        DisplayconfigOutputTechnologyComponentVideo = 3,
        DisplayconfigOutputTechnologyDvi = 4,
        DisplayconfigOutputTechnologyHdmi = 5,
        DisplayconfigOutputTechnologyLvds = 6,
        /// <summary>
        /// 7 is not defined here, so a raw 7 casts to an unnamed value.
        /// </summary>
        DisplayconfigOutputTechnologyDJpn = 8,
        DisplayconfigOutputTechnologySdi = 9,
        DisplayconfigOutputTechnologyDisplayportExternal = 10,
        DisplayconfigOutputTechnologyDisplayportEmbedded = 11,
        DisplayconfigOutputTechnologyUdiExternal = 12,
        DisplayconfigOutputTechnologyUdiEmbedded = 13,
        DisplayconfigOutputTechnologySdtvdongle = 14,
        DisplayconfigOutputTechnologyMiracast = 15,
        /// <summary>
        /// This value is the high bit alone, 0x80000000 = 2147483648, and it fits only because the
        /// underlying type is uint.
        /// </summary>
        DisplayconfigOutputTechnologyInternal = 0x80000000,
        DisplayconfigOutputTechnologyForceUint32 = 0xFFFFFFFF,
    }
}
