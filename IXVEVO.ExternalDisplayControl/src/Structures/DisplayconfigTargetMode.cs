/*
 * Target-side mode holding only the video signal info. It shares offset 0 with
 * DisplayconfigSourceMode inside DisplayconfigModeInfoUnion.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigTargetMode
    {
        public DisplayconfigVideoSignalInfo targetVideoSignalInfo;
    }
}
