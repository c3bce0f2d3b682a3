/*
 * Overlays a target mode and a source mode at offset 0. The struct is as large as the bigger one,
 * and writing either overwrites the other. DisplayConfigModeInfo.infoType says which one is
 * meaningful.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    [StructLayout( LayoutKind.Explicit )]
    public struct DisplayconfigModeInfoUnion
    {
        [FieldOffset( 0 )]
        public DisplayconfigTargetMode targetMode;
        [FieldOffset( 0 )]
        public DisplayconfigSourceMode sourceMode;
    }
}
