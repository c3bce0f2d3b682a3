/*
 * Runs LoopbackServer.dll as a child dotnet process that serves the output's site folder on a free
 * loopback port. It waits until the index file answers, then points the module's dock and softpaq
 * site variables at it. Dispose kills the process.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace IXVEVO.Docks.Tests
{
    /// <summary>
    /// The dock firmware and softpaq sites of the tests: the loopback server on the site folder,
    /// with the settings that point the module at it.
    /// </summary>
    public sealed class DockSite : IDisposable
    {
        private readonly Process _server;

        public DockSite()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var bin = AppContext.BaseDirectory;
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(bin, "LoopbackServer.dll")}\" \"{Path.Combine(bin, "site")}\" {port}")
            {
                RedirectStandardOutput = true
            });
            // Reading stdout asynchronously keeps the child's output pipe from filling up.
            _server.BeginOutputReadLine();
            var site = $"http://127.0.0.1:{port}";
            using var client = new HttpClient();
            // Retries while i is 0 to 99, sleeping 200 ms each time, about 20 s in all. At i = 100
            // the filter is false, so the HttpRequestException escapes and the fixture fails.
            for (var i = 0; ; i++)
            {
                try
                {
                    client.GetStringAsync(site + "/pub/dockfw/CMSL/fwIndex.xml").GetAwaiter().GetResult();
                    break;
                }
                catch (HttpRequestException) when (i < 100)
                {
                    Thread.Sleep(200);
                }
            }
            Environment.SetEnvironmentVariable("IXVEVO_DOCK_SITE", site);
            Environment.SetEnvironmentVariable("IXVEVO_SOFTPAQ_SITE", site + "/pub/softpaq");
        }

        public void Dispose()
        {
            _server.Kill();
            _server.Dispose();
        }
    }
}
