/*
 * A ratio read as Numerator divided by Denominator, e.g. 60000/1000 gives 60. A default value is
 * 0/0, so guard against a zero Denominator before dividing.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigRational
    {
        public uint Numerator;
        public uint Denominator;
    }
}
