/*
 * Scanline ordering codes for a display path.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265906(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigScanlineOrdering : uint
    {
        /// <summary>
        /// Unspecified is 0, so a zero-filled value reads as Unspecified.
        /// </summary>
        DisplayconfigScanlineOrderingUnspecified = 0,
        DisplayconfigScanlineOrderingProgressive = 1,
        DisplayconfigScanlineOrderingInterlaced = 2,
        /// <summary>
        /// Interlaced and this member both equal 2. A switch cannot list both as case labels, and
        /// turning 2 into text may give either name.
        /// </summary>
        DisplayconfigScanlineOrderingInterlacedUpperfieldfirst = 2, // Documentation says both these values are "2," odd.
        DisplayconfigScanlineOrderingInterlacedLowerfieldfirst = 3,
        DisplayconfigScanlineOrderingForceUint32 = 0xFFFFFFFF,
    }
}
