/*
 * Tells which member of DisplayconfigModeInfoUnion a DisplayConfigModeInfo entry holds. Source
 * goes with sourceMode and Target with targetMode.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265876(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public enum DisplayconfigModeInfoType : uint
    {
        /// <summary>
        /// There is no zero member, so a default value matches neither kind and neither union view
        /// should be read.
        /// </summary>
        DisplayconfigModeInfoTypeSource = 1,
        DisplayconfigModeInfoTypeTarget = 2,
        DisplayconfigModeInfoTypeForceUint32 = 0xFFFFFFFF,
    }
}
