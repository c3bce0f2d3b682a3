/*
 * Runs the display firmware download and the package installer against local endpoints. An
 * HttpListener on a free loopback port serves one in-memory zip. A temporary file used as a parent
 * path makes creating the download folder fail.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate;
using IXVEVO.ExternalDisplayControl.Model.FTPDownload;
using IXVEVO.ExternalDisplayControl.Utilities;
using Xunit;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// xUnit runs this before each test; ??= keeps a base URL that is already set.
        /// </summary>
        public FirmwareUpdateTests()
        {
            // The download handler is built on the base URL, which DisplayControls sets at start.
            MonitorHelper.Instance.BaseFtpUrl ??= new UriBuilder("http://127.0.0.1/");
        }

        [Fact]
        public async Task DownloadIntoAFolderThatCannotBeMadeReportsDownloadFailure()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The target folder sits under a file, so it cannot be created, and the handler
                // returns DownloadFailure rather than throwing.
                FirmwareFlashStatus status = await new FTPDownloadHandler().DownloadApplication(Path.Combine(file, "FW"), new UriBuilder("http://127.0.0.1/FW.zip"));

                Assert.Equal(FirmwareFlashStatus.DownloadFailure, status);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void InstallBeginUnpacksTheArchiveInTheGivenFolder()
        {
            var archive = new MemoryStream();
            // leaveOpen keeps the memory stream usable after the zip is disposed. Disposing the
            // writer and then the zip completes the archive before ToArray reads it.
            using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(zip.CreateEntry("install.iss").Open()))
            {
                writer.Write("[InstallShield Silent]");
            }
            // Port 0 gets a free port from the system, and stopping the listener frees it for
            // HttpListener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            // The server answers exactly one request, so the first call below must not fetch, or
            // the second would get no archive.
            Task.Run(async () =>
            {
                HttpListenerContext context = await server.GetContextAsync();
                context.Response.OutputStream.Write(archive.ToArray());
                context.Response.Close();
            });
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            try
            {
                // A package from elsewhere is not fetched.
                Assert.False(new DownloadAndInstall().InstallBegin(prefix + "tools/Tool.zip", folder));
                Assert.False(Directory.Exists(folder));

                // The return value is not checked; the unpacked install.iss is what shows success.
                new DownloadAndInstall().InstallBegin(prefix + "devicebridge/windows/DB.zip", folder);

                Assert.True(File.Exists(Path.Combine(folder, "install.iss")));
            }
            finally
            {
                // The folder exists only if an install unpacked into it.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
