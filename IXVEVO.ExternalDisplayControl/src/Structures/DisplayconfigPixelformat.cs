/*
 * Pixel format codes stored in DisplayconfigSourceMode.pixelFormat.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/dd265894(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed." )]
    public enum DisplayconfigPixelformat : uint
    {
        /// <summary>
        /// Values start at 1, so a zero-filled source mode has a pixel format that matches no
        /// member.
        /// </summary>
        DisplayconfigPixelformat8Bpp = 1,
        DisplayconfigPixelformat16Bpp = 2,
        DisplayconfigPixelformat24Bpp = 3,
        DisplayconfigPixelformat32Bpp = 4,
        DisplayconfigPixelformatNongdi = 5,
        /// <summary>
        /// Only reserves the top uint value. It adds no format.
        /// </summary>
        DisplayconfigPixelformatForceUint32 = 0xffffffff
    }
}
