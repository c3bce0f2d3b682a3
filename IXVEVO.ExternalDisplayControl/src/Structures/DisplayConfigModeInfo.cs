using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.ExternalDisplayControl.Structures
{
    // Sets the "display config info" structures, as per:
    // https://msdn.microsoft.com/en-us/library/dd265860(v=vs.85).aspx
    // there seems to be one "mode info" struct, for modes, i.e.properties of devices, and another for "paths", i.e. connections.
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1503:CurlyBracketsMustNotBeOmitted", Justification = "Reviewed." )]
    [SuppressMessage( "Microsoft.StyleCop.CSharp.SpacingRules", "SA1519:CurlyBracketsMustNotBeOmittedFromMultiLineChildStatement", Justification = "Reviewed." )]
    public struct DisplayConfigModeInfo
    {
        /// <summary>
        /// infoType chooses which member of modeInfo is valid: Source means sourceMode and Target
        /// means targetMode.
        /// </summary>
        public DisplayconfigModeInfoType infoType;
        public uint id;
        /// <summary>
        /// id and adapterId together name the source or target; an id alone is not unique across
        /// adapters.
        /// </summary>
        public Luid adapterId;
        public DisplayconfigModeInfoUnion modeInfo;
    }
}
