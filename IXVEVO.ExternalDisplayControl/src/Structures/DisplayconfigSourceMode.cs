/*
 * Source-side mode: size, pixel format and position. It is one of the two overlapping views in
 * DisplayconfigModeInfoUnion, and its fields marshal in declaration order.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigSourceMode
    {
        public uint width;
        public uint height;
        public DisplayconfigPixelformat pixelFormat;
        public PointL position;
    }
}
