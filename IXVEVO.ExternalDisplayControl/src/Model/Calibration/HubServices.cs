using System.Net.Sockets;
using IXVEVO.Simone;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// The hub service that drives the GL scaler listens on SocketParams.HOST:PORT.
    /// </summary>
    internal static class HubServices
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// True when the hub service accepts a connection.
        /// </summary>
        internal static bool Connect2HubService()
        {
            using TcpClient client = new TcpClient();
            try
            {
                return client.ConnectAsync(SocketParams.HOST, SocketParams.PORT).Wait(ConnectTimeout) && client.Connected;
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }
}
