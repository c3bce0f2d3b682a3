/*
 * These enums mirror Win32 constants for the monitor DPI type, DWM window attributes and display
 * configuration query flags, so their members can be cast to integers in platform calls.
 * DwmWindowAttribute starts at 1, and each following member counts up by one.
 */
namespace IXVEVO.ExternalDisplayControl.DesktopPartition
{
    #region enums
    public enum MonitorDPIType : int
    {
        MdtEffectiveDpi = 0,
        MdtAngularDpi = 1,
        MdtRawDpi = 2,
    }

    /* DWM window attribute */
    public enum DwmWindowAttribute : uint
    {
        NCRenderingEnabled = 1,
        NCRenderingPolicy,
        TransitionsForceDisabled,
        AllowNCPaint,
        CaptionButtonBounds,
        NonClientRtlLayout,
        ForceIconicRepresentation,
        Flip3DPolicy,
        ExtendedFrameBounds,
        HasIconicBitmap,
        DisallowPeek,
        ExcludedFromPeek,
        Cloak,
        Cloaked,
        FreezeRepresentation
    }
    #endregion

    public enum QueryDeviceConfigFlags : uint
    {
        QdcAllPaths = 0x00000001,
        QdcOnlyActivePaths = 0x00000002,
        QdcDatabaseCurrent = 0x00000004
    }
}
