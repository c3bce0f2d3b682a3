/*
 * One display path: its source side, its target side and a flags word. Fields marshal in
 * declaration order, so reordering them breaks the native layout.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayConfigPathInfo
    {
        public DisplayconfigPathSourceInfo sourceInfo;
        public DisplayconfigPathTargetInfo targetInfo;
        public uint flags;
    }
}
