/*
 * Declares firmware server access: a version comparison between two strings, an asynchronous
 * download into a folder and an asynchronous read of a URL as text.
 */
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using System;
using System.Threading.Tasks;

namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.FTPDownload
{
    /// <summary>
    /// Downloads from the firmware server (FTPDownloadHandler).
    /// </summary>
    public interface IFTPDownloadHandler
    {
        bool CheckFTPVersion(string currentVersion, string ftpVersion);
        Task<FirmwareFlashStatus> DownloadApplication(string downloadFolder, UriBuilder downloadPath);
        Task<string> ReadFromFTP(UriBuilder url);
    }
}
