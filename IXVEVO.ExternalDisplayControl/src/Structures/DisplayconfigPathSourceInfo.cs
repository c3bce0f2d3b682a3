/*
 * Source end of a display path, held as DisplayConfigPathInfo.sourceInfo. The fields marshal
 * sequentially, so their order must match the native structure.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigPathSourceInfo
    {
        public Luid adapterId;
        public uint id;
        public uint modeInfoIdx;
        public uint statusFlags;
    }
}
