/*
 * Scaling codes for a display path. 1 to 5 are consecutive, and one code sits apart.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265904(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigScaling : uint
    {
        DisplayconfigScalingIdentity = 1,
        DisplayconfigScalingCentered = 2,
        DisplayconfigScalingStretched = 3,
        DisplayconfigScalingAspectratiocenteredmax = 4,
        DisplayconfigScalingCustom = 5,
        /// <summary>
        /// Preferred is 128, outside the 1–5 run, so code that treats scaling as a small contiguous
        /// index has to handle it separately.
        /// </summary>
        DisplayconfigScalingPreferred = 128,
        DisplayconfigScalingForceUint32 = 0xFFFFFFFF,
    }
}
