namespace IXVEVO.CMSLHelper
{
    using System;
    using System.Runtime.InteropServices;

    public enum sureview_desired_state_t : byte
    {
        sureview_desired_off = 0,
        sureview_desired_on,
        sureview_desired_on_max
    };

    /// <summary>
    /// Status codes count down from 255. An unrecognised value reads as an unnamed enum value.
    /// </summary>
    public enum sureview_status_t : byte
    {
        sureview_off = 255,            ///< Android AFW status codes.
        sureview_on = 254,             ///< Android AFW status codes.
        sureview_forced_on = 252,      ///< Android AFW status codes.
        sureview_unsupported = 250,    ///< Android AFW status codes.
        sureview_unknown = 0,
    };

    /// <summary>
    /// Only bit 0 is defined. Other bits in the reported byte stay set but have no name.
    /// </summary>
    [Flags]
    public enum sureview_capabilities_t : byte
    {
        touch_ui = (1 << 0),           ///< Touch user interface capabilities.
    };

    // Defined in Techspec
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sureview_state_t
    {
        [MarshalAs(UnmanagedType.U1)]
        public sureview_status_t status;           ///< Current SureView status.
        [MarshalAs(UnmanagedType.U1)]
        public byte visibility;         ///< Current SureView visibility state (0-100%)
        [MarshalAs(UnmanagedType.U1)]
        public sureview_capabilities_t capabilities;     ///< Current SureView capabilities.
    };
    

    // Defined in Techspec
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct timestamp_t
    {
        public Int16 year;
        public Int16 month;
        public Int16 day_of_week;
        public Int16 day;
        public Int16 hour;
        public Int16 minute;
        public Int16 second;
        public Int16 millisecond;
    }
}
