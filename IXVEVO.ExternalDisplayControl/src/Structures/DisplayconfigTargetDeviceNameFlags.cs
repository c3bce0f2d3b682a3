/*
 * Wraps one uint so the flag bits marshal as exactly four bytes. No individual bits are named
 * here.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigTargetDeviceNameFlags
    {
        public uint value;
    }
}
