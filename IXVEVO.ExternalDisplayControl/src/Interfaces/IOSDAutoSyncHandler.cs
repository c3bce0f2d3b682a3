namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// OSD auto sync of a monitor (OSDAutoSyncHandler).
    /// </summary>
    public interface IOSDAutoSyncHandler
    {
    }
}
