/*
 * Fetches files and text over HTTP from a configured base address, and decides whether a newer
 * application version is available. The constructor builds one HttpClient from the monitor's base
 * URL, and the read and download paths both reuse it. DownloadApplication clears the target
 * folder, then runs DownloadFileFromFtp on a pool task. That method blocks a dedicated thread on
 * DownloadFile, which streams the response to disk and returns the open file. DownloadApplication
 * closes that file and keeps only its status, while CheckFTPVersion compares two version strings
 * without any network access.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Interfaces.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Model.Installer;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace IXVEVO.ExternalDisplayControl.Model.FTPDownload
{
    /// <summary>
    /// Help to downlaod file from FTP Server
    /// </summary>
    public class FTPDownloadHandler : IFTPDownloadHandler
    {
        #region Properties

        /// <summary>
        /// Is responsible to set/get http client header
        /// </summary>
        private HttpClient HttpClient { get; set; }

        /// <summary>
        /// Is responsible to set/get the log property
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Base URL of the FTP server
        /// </summary>
        private UriBuilder _ftpUrl;

        #endregion

        #region Constructor

        public FTPDownloadHandler()
        {
            _logger = CreatorFactory.loggerInstance;
            _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler : Constructor");

            // If the base URL text is empty or whitespace, InitilizeFTP leaves HttpClient null.
            // DownloadApplication then reports DownloadFailure and ReadFromFTP returns an empty
            // string, each from its own exception handler.
            InitilizeFTP(MonitorHelper.Instance.BaseFtpUrl.ToString());
        }

        #endregion

        /// <summary>
        /// Initilizes the FTP server connection
        /// </summary>
        /// <param name="url"></param>
        internal void InitilizeFTP(string url)
        {
            try
            {
                _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler : InitilizeFTP : Initializing FTP ");
                if (string.IsNullOrEmpty(url) || string.IsNullOrWhiteSpace(url))
                {
                    _logger.WriteLog(EventLevel.Informational, "URL is Null or Empty ");
                    return;
                }

                // Redirects are followed, and the handler supplies an available client certificate
                // automatically if the server asks for one.
                HttpClientHandler clientHandler = new HttpClientHandler
                {
                    AllowAutoRedirect = true,
                    ClientCertificateOptions = ClientCertificateOption.Automatic
                };

                // The same URL becomes BaseAddress, but the calls in this class pass absolute URIs
                // built from UriBuilder, so it only matters for a relative request.
                _ftpUrl = new UriBuilder(url);
                HttpClient = new HttpClient(clientHandler)
                {
                    BaseAddress = _ftpUrl.Uri
                };
                HttpClient.DefaultRequestHeaders.Accept.Clear();
                HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpClient.DefaultRequestHeaders.Add("Connection", "Keep-Alive");

                // Looks up, by reflection, the framework's private static set of headers that
                // request header collections reject, under either of two field names. Removing
                // Content-Type from that set lets the last step put that header on the default
                // request headers. Because the set is static, the removal applies to every request
                // header collection in the process, not just this client.
                var nonValidatingHeaders = typeof(HttpRequestHeaders).GetField("invalidHeaders", BindingFlags.Static | BindingFlags.NonPublic)
                                      ?? typeof(HttpRequestHeaders).GetField("s_invalidHeaders", BindingFlags.Static | BindingFlags.NonPublic);

                if (nonValidatingHeaders != null)
                {
                    ((HashSet<string>)nonValidatingHeaders.GetValue(null)).Remove("Content-Type");
                }
                else
                {
                    // When neither field exists, setup goes on and the Content-Type header is
                    // still attempted, and the result of TryAddWithoutValidation is not checked.
                    _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler : InitilizeFTP : Field is null ");
                }

                HttpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json");
            }
            catch (Exception ex)
            {
                // Setup errors are logged, not rethrown, so construction still succeeds even when
                // the client was not fully configured.
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Downloads the application from FTP URI to the given folder path
        /// </summary>
        /// <param name="downloadFolder"> defines folder path </param>
        /// <param name="downloadPath"> defines FTP URI path </param>
        /// <returns> returns boolean if downloaded successfully </returns>
        public async Task<FirmwareFlashStatus>
            DownloadApplication(string downloadFolder, UriBuilder downloadPath)
        {
            // Starts as Failure so the catch block has a status to return when anything throws
            // before the download result is known.
            FirmwareFlashStatus status = FirmwareFlashStatus.Failure;
            try
            {
                _logger.WriteLog(EventLevel.Informational, string.Format("FTPDownloadHandler : DownloadApplication : Downloading Application in :{0} from URI Path :{1}", downloadFolder, downloadPath));

                InstallerHandler installerHandler = new InstallerHandler();
                // Removes any existing folder first; DownloadFile recreates it, so the file is
                // written into a freshly created directory.
                installerHandler.DeleteTempDirectory(downloadFolder);
                // Task.Run moves the blocking DownloadFileFromFtp call off the caller's thread
                // while the caller awaits its result.
                Tuple<FirmwareFlashStatus, FileStream> downloadedFile = await Task.Run(() => DownloadFileFromFtp(downloadPath, downloadFolder));
                // The empty using block only disposes the returned FileStream, closing the
                // downloaded file and releasing its handle; on failure the stream is null and
                // nothing is disposed.
                using (FileStream filestream = downloadedFile?.Item2) {}
                status = downloadedFile.Item1;

                _logger.WriteLog(EventLevel.Informational, string.Format("FTPDownloadHandler : DownloadApplication : status  = {0}", status));

                return status;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return status;
            }
        }

        /// <summary>
        /// Is responsible to download the current version from an FTP server
        /// </summary>
        /// <param name="downloadUrl"> defines the file URL </param>
        /// <param name="downloadFolder"> defines the local folder path </param>
        /// <returns> returns the download status and the downloaded file stream </returns>
        private Tuple<FirmwareFlashStatus, FileStream> DownloadFileFromFtp(UriBuilder downloadUrl, string downloadFolder)
        {
            _logger.WriteLog(EventLevel.Error, "FTPDownloadHandler : Inside DownloadFileFromFtp");
            (FileStream fsDownloadFile, FirmwareFlashStatus status) result = default((FileStream, FirmwareFlashStatus));
            try
            {
                // DownloadFile runs on its own thread and is waited on with .Result, and the
                // captured result tuple carries its outcome back to this method.
                Thread thread = new Thread(new ThreadStart(() => {
                    try
                    {
                        result = DownloadFile(downloadUrl, downloadFolder).Result;
                    }
                    catch (Exception ex)
                    {
                        // Because .Result wraps failures in an AggregateException, the underlying
                        // cause usually appears in the inner exception message logged here.
                        _logger.WriteLog(EventLevel.Error, "FTPDownloadHandler : DownloadFileFromFtp : Downloading with exception: " + ex.Message
                            + ", inner exception: " + ex.InnerException?.Message);
                        // Any exception from the download becomes DownloadFailure with no file
                        // stream.
                        result = (null, FirmwareFlashStatus.DownloadFailure);
                    }
                }));
                thread.Start();
                // Join blocks until the worker ends, so result is fully assigned before it is
                // copied into the returned Tuple.
                thread.Join(); 
            }
            catch (Exception ex)
            {
                _logger.WriteLog(EventLevel.Error, "FTPDownloadHandler : DownloadFileFromFtp : Downloading with exception: " + ex.Message
                    + ", inner exception: " + ex.InnerException?.Message);
                // Reached only if creating or starting the thread throws, since exceptions inside
                // the worker are handled there.
                return Tuple.Create(FirmwareFlashStatus.DownloadFailure, (FileStream)null);
            }
            return Tuple.Create(result.status, result.fsDownloadFile);
        }

        private async Task<(FileStream fsDownloadFile, FirmwareFlashStatus status)> DownloadFile(UriBuilder url, string downloadFolder)
        {
            _logger.WriteLog(EventLevel.Error, "FTPDownloadHandler : DownloadFile");
            var uri = url.Uri;
            if (!Directory.Exists(downloadFolder))
            {
               _logger.WriteLog(EventLevel.Error, "FTPDownloadHandler : DownloadFile : Creating new temporary directory");
               Directory.CreateDirectory(downloadFolder);
            }
            // The local file keeps the last segment of the URI path: a path of /app/FW.zip with
            // folder C:\Temp\Dl gives C:\Temp\Dl\FW.zip on Windows.
            string fileName = Path.GetFileName(uri.LocalPath);
            string localFilePath = string.Format("{0}{1}{2}", downloadFolder, Path.DirectorySeparatorChar, fileName);
            try
            {
                // ResponseHeadersRead completes once headers arrive, so the body is streamed in
                // chunks below instead of being buffered whole in memory.
                using (var response = await HttpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.WriteLog(
                            EventLevel.Error,
                            string.Format(
                                "FTPDownloadHandler : DownloadFile : Response is not successful for downloading {0}, the status code is: {1}-{2}, reason: {3}",
                                url, response.StatusCode, response.StatusCode.ToString(), response.ReasonPhrase));
                        // A non-success status ends the download before any local file is opened.
                        return (null, FirmwareFlashStatus.DownloadFailure);
                    }

                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        // Each read takes at most 4096 bytes; a 10,000-byte body delivered in full
                        // chunks reads 4096, 4096 and 1808 bytes, and then 0.
                        byte[] buffer = new byte[4096];
                        FileStream fsDownloadFile;
                        try
                        {
                            // FileShare.ReadWrite lets other handles open the file while it is
                            // written; OpenOrCreate opens an existing file instead of failing.
                            fsDownloadFile = new FileStream(localFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                        }
                        catch (Exception ex)
                        {
                            _logger.WriteLog(EventLevel.Error, string.Format("Create file: {0} failed with exception: {1}", localFilePath, ex));
                            // Failing to open the local file gets its own status, separate from
                            // network failures.
                            return (null, FirmwareFlashStatus.FileCreationFailure);
                        }
                        bool moreToRead = true;
                        do
                        {
                            try
                            {
                                var read = stream.ReadAsync(buffer, 0, buffer.Length);
                                // Each read races a 30-second delay, and if the delay finishes
                                // first the download ends with DownloadTimeOut, so the limit
                                // applies to each read, not to the whole file.
                                if (await Task.WhenAny(read, Task.Delay(TimeSpan.FromSeconds(30))) == read)
                                {
                                    var readBytes = read.Result;
                                    // A zero-byte read marks the end of the body; continue jumps
                                    // to the loop condition, which is now false and ends the loop.
                                    if (readBytes == 0)
                                    {
                                        moreToRead = false;
                                        _logger.WriteLog(EventLevel.Informational,
                                            string.Format(
                                                "FTPDownloadHandler : DownloadFile : No data from downloading stream {0} to read",
                                                url));
                                        continue;
                                    }

                                    var data = new byte[read.Result];
                                    buffer.ToList().CopyTo(0, data, 0, readBytes);
                                    fsDownloadFile.Write(data, 0, readBytes);
                                }
                                else
                                {
                                    _logger.WriteLog(EventLevel.Error,
                                        "FTPDownloadHandler : DownloadFile : Read stream Time out after 30 sec");
                                    return (null, FirmwareFlashStatus.DownloadTimeOut);
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.WriteLog(EventLevel.Error,
                                    "FTPDownloadHandler : DownloadFile : Read stream from response to local file fail: " + localFilePath + ", exception: " +
                                    ex.Message);
                                // Any exception while reading or writing a chunk ends the download
                                // with FileReadFailue.
                                return (null, FirmwareFlashStatus.FileReadFailue);
                            }
                        } while (moreToRead);
                        // On success the FileStream is returned still open, positioned after the
                        // last byte written; the caller owns it and must dispose it.
                        return (fsDownloadFile, FirmwareFlashStatus.Success);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request itself, including a null HttpClient, map to
                // DownloadFailure.
                _logger.LogException(ex);
                return (null, FirmwareFlashStatus.DownloadFailure);
            }
        }

        /// <summary>
        /// Reads the text file from FTP location
        /// </summary>
        /// <param name="url"> defines address url </param>
        /// <returns> returns the file content </returns>
        public async Task<string> ReadFromFTP(UriBuilder url)
        {
            // There are three outcomes: the body text on success, null for a non-success status,
            // and an empty string when an exception is thrown, since data still holds its initial
            // value then.
            string data = string.Empty;
            try
            {
                _logger.WriteLog(EventLevel.Informational, "$FTPDownloadHandler: Inside ReadFromFTP");
                using (var response = await HttpClient.GetAsync(url.Uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.WriteLog(EventLevel.Error, string.Format("FTPDownloadHandler: ReadFromFTP : Response is not successful for {0}, the status code is: {1}-{2}, reason: {3}",
                            url, response.StatusCode, response.StatusCode.ToString(), response.ReasonPhrase));
                        data = null;
                        return data;
                    }
                    data = await response.Content.ReadAsStringAsync();
                }
                return data;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return data;
            }
        }

        /// <summary>
        /// Check the DC version for updation and returns response status.
        /// </summary>
        public bool CheckFTPVersion(string currentVersion, string ftpVersion)
        {
            bool isUpdateNeeded = false;

            try
            {
                // A null or empty remote version counts as a failed check and reports that no
                // update is needed.
                if (!string.IsNullOrEmpty(ftpVersion))
                {
                    _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler: CheckFTPVersion : Application version from FTP " + ftpVersion);

                    // Version throws for a null or malformed string, and the catch then returns
                    // false.
                    Version currVersion = new Version(currentVersion);
                    Version ftpVers = new Version(ftpVersion);

                    // Components compare left to right, so remote 2.1.0 against current 2.0.9
                    // gives a positive value and an update. Missing components count as lower, so
                    // remote 1.2.0 is newer than current 1.2.
                    int versionCheckFlag = ftpVers.CompareTo(currVersion);

                    if (versionCheckFlag > 0)
                    {
                        _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler: CheckFTPVersion : Application Update Available!");
                        isUpdateNeeded = true;
                    }
                    else if (versionCheckFlag < 0)
                    {
                        _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler: CheckFTPVersion : Current installed Application version is greater");
                    }
                    else
                    {
                        _logger.WriteLog(EventLevel.Informational, "FTPDownloadHandler: CheckFTPVersion : Application Update not available");
                    }
                }
                else
                {
                    _logger.WriteLog(EventLevel.Warning, "FTPDownloadHandler: CheckFTPVersion : Application FTP version check failed...");
                }
                return isUpdateNeeded;
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return isUpdateNeeded;
            }
        }
    }
}
