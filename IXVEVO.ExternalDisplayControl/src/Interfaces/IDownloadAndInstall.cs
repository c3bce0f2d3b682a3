namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Downloads and installs the companion software (DownloadAndInstall).
    /// </summary>
    public interface IDownloadAndInstall
    {
    }
}
