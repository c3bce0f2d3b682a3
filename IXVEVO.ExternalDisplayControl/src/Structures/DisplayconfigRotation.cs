/*
 * Rotation codes for a display path, numbered from 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265900(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigRotation : uint
    {
        /// <summary>
        /// Codes rise by one per quarter turn, so (value − 1) × 90 gives degrees. For example,
        /// Rotate180 = 3 gives (3 − 1) × 90 = 180. Zero matches no member.
        /// </summary>
        DisplayconfigRotationIdentity = 1,
        DisplayconfigRotationRotate90 = 2,
        DisplayconfigRotationRotate180 = 3,
        DisplayconfigRotationRotate270 = 4,
        DisplayconfigRotationForceUint32 = 0xFFFFFFFF,
    }
}
