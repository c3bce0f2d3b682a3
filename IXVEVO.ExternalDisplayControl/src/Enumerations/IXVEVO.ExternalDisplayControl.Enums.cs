/*
 * Internal byte-backed HID command and audio preset codes, plus audio flow and role enums.
 * HidCommand values step by 0x10.
 */
namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    internal enum HidCommand : byte
    {
        SetAudioPreset = 0x10,
        GetAudioPreset = 0x20,
        SetNoiseCancellation = 0x30,
        GetNoiseCancellation = 0x40,
        GetDspReady = 0x50,
    }

    internal enum AudioPreset : byte
    {
        Voice = 0,
        Music = 1,
        Movie = 2,
        Media = 3
    }

    internal enum EDataFlow
    {
        eRender,
        eCapture,
        eAll,
        /// <summary>
        /// Implicit numbering makes this 3, the count of members before it.
        /// </summary>
        EDataFlow_enum_count
    }

    internal enum ERole
    {
        eConsole,
        eMultimedia,
        eCommunications,
        /// <summary>
        /// Likewise 3, counting the three roles.
        /// </summary>
        ERole_enum_count
    }
}
