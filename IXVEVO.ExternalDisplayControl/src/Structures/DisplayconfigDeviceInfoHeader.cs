/*
 * Header that starts a device-info request. The type says which request it is, and the other
 * fields pick the adapter and id. Fields are marshaled sequentially, so their order must match the
 * native header.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // https://msdn.microsoft.com/en-us/library/ff553413(v=vs.85).aspx
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayconfigDeviceInfoHeader
    {
        public DisplayconfigDeviceInfoType type;
        public uint size;
        public Luid adapterId;
        public uint id;
    }
}
